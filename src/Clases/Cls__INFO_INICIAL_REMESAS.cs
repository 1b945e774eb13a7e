/*
 * A SQLite row giving a starting count of cylinders of one type, capacity and status for the route
 * identified by IdRutaIntegrado.
 */
namespace TellaVik.Clases
{
    public class Cls__INFO_INICIAL_REMESAS
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int ID { get; set; }
        public string TipoCilindro { get; set; }
        public string Capacidad { get; set; }
        public int CantidadCilindros { get; set; }
        public string IdRutaIntegrado { get; set; }
        public string StatusCilindro { get; set; }
    }
}
