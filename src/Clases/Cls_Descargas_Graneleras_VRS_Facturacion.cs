/*
 * Describes one discharge header row for sqlite-net, with user, date, device, GPS text, plate by
 * text and by code, and a Procesado flag.
 */
using SQLite;
using System;

namespace TellaVik.Clases
{
    public class Cls_Descargas_Graneleras_VRS_Facturacion
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string UsuarioIntGrado { get; set; }
        public DateTime Fecha { get; set; }
        public string IdDispositivo { get; set; }
        public string GPS { get; set; }
        public bool Procesado { get; set; }
        public string Nplaca { get; set; }
        public int CodigoPlaca { get; set; }
    }
}
