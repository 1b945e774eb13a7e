/*
 * A SQLite row for one vehicle installation check: the user, date, fleet number and plate, a
 * verification type ID kept as text, notes and a PROCESADO flag.
 */
using System;

namespace TellaVik.Clases
{
    public class Cls_Verificacion_Instalacion_Vehicular
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int ID { get; set; }
        public string UsuarioIntGrado { get; set; }
        public DateTime Fecha { get; set; }
        public int Flota { get; set; }
        public string Placa { get; set; }
        public string ID_Tipo_verificacion { get; set; }
        public bool PROCESADO { get; set; }
        public string Observaciones { get; set; }
    }
}
