/*
 * One line of a cylinder transfer as a SQLite row: a cylinder type, capacity and status with a
 * count, tied to a transfer through CodigoTraslado and IdNubeEncabezado.
 */
namespace TellaVik.Clases
{
    public class Cls_TRASLADO_DE_CILINDROS_DETALLES
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int ID { get; set; }
        public int CodigoTraslado { get; set; }
        public string TipoCilindro { get; set; }
        public string Capacidad { get; set; }
        public string StatusCilindro { get; set; }
        public int CantidadCilindros { get; set; }
        public int IdNubeEncabezado { get; set; }
        public double Equivalencia { get; set; }
    }
}
