/*
 * Describes a cylinder cut header row for sqlite-net. It holds a cloud header id, the user, the
 * person in charge, a date with a text timestamp, the device, the warehouse by code and name,
 * notes and a Procesado flag.
 */
using SQLite;
using System;

namespace TellaVik.Clases
{
    public class Cls_ZenletixApp_CORTES_CILINDROS
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public int IdNubeEncabezado { get; set; }
        public string UsuarioIntGrado { get; set; }
        public string Encargado { get; set; }
        public DateTime Fecha { get; set; }
        public string HoraFecha { get; set; }
        public string IdDispositivo { get; set; }
        public int CodigoBodega { get; set; }
        public string Bodega { get; set; }
        public string Observaciones { get; set; }
        public bool Procesado { get; set; }
    }
}
