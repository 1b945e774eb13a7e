/*
 * Describes one cylinder line of a cut for sqlite-net, with a CodigoCorte number, type, capacity
 * and status text, a count, a cloud header id and an equivalence factor.
 */
using SQLite;

namespace TellaVik.Clases
{
    public class Cls_ZenletixApp_CORTES_CILINDROS_DETALLES
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public int CodigoCorte { get; set; }
        public string TipoCilindro { get; set; }
        public string Capacidad { get; set; }
        public string StatusCilindro { get; set; }
        public int CantidadCilindros { get; set; }
        public int IdNubeEncabezado { get; set; }
        public double Equivalencia { get; set; }
    }
}
