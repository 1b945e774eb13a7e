/*
 * Describes one tank cut row for sqlite-net. It records the user, the person in charge, the date
 * with a text timestamp, the device, the tank by code and by name, a percentage, notes and a
 * Procesado flag.
 */
using SQLite;
using System;

namespace TellaVik.Clases
{
    public class Cls_Corte_De_Tanques
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string UsuarioIntGrado { get; set; }
        public string Encargado { get; set; }
        public DateTime Fecha { get; set; }
        public string HoraFecha { get; set; }
        public string IdDispositivo { get; set; }
        public int CodigoTanque { get; set; }
        public string NombreTanque { get; set; }
        public float Porcentaje { get; set; }
        public string Observaciones { get; set; }
        public bool Procesado { get; set; }
    }
}
