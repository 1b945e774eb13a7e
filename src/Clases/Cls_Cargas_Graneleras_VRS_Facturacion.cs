/*
 * Describes one bulk-load row for sqlite-net. It holds the user and timestamp, entry and exit
 * percentages, the person in charge, and the ConsecutivoMaria entry and exit values. It also
 * stores device, GPS text, plate by text and by code, a Tipo label, notes and a Procesado flag.
 */
using SQLite;
using System;
using Xamarin.Forms;

namespace TellaVik.Clases
{
    public class Cls_Cargas_Graneleras_VRS_Facturacion
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string UsuarioIntGrado { get; set; }
        public DateTime FechaHora { get; set; }
        public float PorcentajeEntrada { get; set; }
        public float PorcentajeSalida { get; set; }
        public string PersonaCargo { get; set; }
        /// <summary>
        /// Stored as float, which holds whole numbers exactly only up to 16777216; above that,
        /// neighbouring values round to the same number.
        /// </summary>
        public float ConsecutivoMariaEntrada { get; set; }
        public float ConsecutivoMariaSalida { get; set; }
        public string IdDispositivo { get; set; }
        public string GPS { get; set; }
        public string Nplaca { get; set; }
        public int CodigoPlaca { get; set; }
        public bool Procesado { get; set; }
        public string Tipo { get; set; }
        public string Observaciones { get; set; }
    }
}
