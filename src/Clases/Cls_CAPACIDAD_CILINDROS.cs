/*
 * Defines a sqlite-net lookup row with a name, an integer code and a double Equivalencia factor,
 * keyed by an auto-assigned ID.
 */
using SQLite;

namespace TellaVik.Clases
{
    public class Cls_CAPACIDAD_CILINDROS
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string NOMBRE { get; set; }
        public int Codigo { get; set; }
        public double Equivalencia { get; set; }
    }
}
