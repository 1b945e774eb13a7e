/*
 * Describes one cylinder line of a remittance for sqlite-net. It holds type, capacity and status
 * text, integer counts for cylinders, Salida, Llegada, Total, Diferencia and Recarga, an
 * equivalence factor and a ValidarCambio flag.
 */
using SQLite;
using Xamarin.Forms;

namespace TellaVik.Clases
{
    public class Cls_Remesas_Cilindros_Detalle
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public int CodigoRemesa { get; set; }
        public string TipoCilindro { get; set; }
        public string Capacidad { get; set; }
        public string StatusCilindro { get; set; }
        public int CantidadCilindros { get; set; }
        public int Salida { get; set; }
        public int Llegada { get; set; }
        /// <summary>
        /// Total and Diferencia are stored values; nothing here computes them from Salida and
        /// Llegada.
        /// </summary>
        public int Total { get; set; }
        public int Diferencia { get; set; }
        public int Recarga { get; set; }
        public int IdNubeEncabezado { get; set; }
        public double Equivalencia { get; set; }
        public bool ValidarCambio { get; set; }
    }
}
