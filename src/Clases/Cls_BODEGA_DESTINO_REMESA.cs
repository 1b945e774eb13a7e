/*
 * Defines a sqlite-net lookup row pairing a name with an integer code under an auto-assigned ID.
 */
using SQLite;

namespace TellaVik.Clases
{
    public class Cls_BODEGA_DESTINO_REMESA
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string NOMBRE { get; set; }
        public int Codigo { get; set; }
    }
}
