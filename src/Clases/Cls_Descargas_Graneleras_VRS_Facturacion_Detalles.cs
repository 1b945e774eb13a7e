/*
 * Describes one discharge detail row for sqlite-net. It holds a date, the plate by text and by
 * code, a litre amount, the discharge timestamp, notes and the user.
 */
using SQLite;
using System;

namespace TellaVik.Clases
{
    public class Cls_Descargas_Graneleras_VRS_Facturacion_Detalles
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public DateTime Fecha { get; set; }
        /// <summary>
        /// Two header numbers are kept, ID_Encabezado and IdNubeEncabezado, and nothing in this
        /// class ties them to each other.
        /// </summary>
        public int ID_Encabezado { get; set; }
        public string Nplaca { get; set; }
        public int CodigoPlaca { get; set; }
        public float CantidadLitros { get; set; }
        public DateTime FechaHoraDescarga { get; set; }
        public string Observaciones { get; set; }
        public string UsuarioIntGrado { get; set; }
        public int IdNubeEncabezado { get; set; }
    }
}
