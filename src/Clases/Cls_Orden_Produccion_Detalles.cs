/*
 * Describes one cylinder line of a production order for sqlite-net, with type, capacity, status,
 * count, equivalence, kilos, an approval flag and a colour name. Cambio_Kilos_Litros is read-only
 * and depends only on Color.
 */
using SQLite;

namespace TellaVik.Clases
{
    public class Cls_Orden_Produccion_Detalles
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public int CodigoOrden { get; set; }
        public string TipoCilindro { get; set; }
        public string Capacidad { get; set; }
        public string StatusCilindro { get; set; }
        public int CantidadCilindros { get; set; }
        public int IdNubeEncabezado { get; set; }
        public double Equivalencia { get; set; }
        public bool Aprobado { get; set; }
        public string Color { get; set; }
        public double Kilos { get; set; }
        /// <summary>
        /// True only when Color is exactly "Red". The comparison is ordinal and case-sensitive, so
        /// "red", "RED" and null all give false.
        /// </summary>
        public bool Cambio_Kilos_Litros
        {
            get
            {
                bool resultado = false;

                if (Color == "Red")
                {
                    resultado = true;
                }

                return resultado;
            }
        }
    }
}
