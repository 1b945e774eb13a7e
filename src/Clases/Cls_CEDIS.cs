/*
 * Defines a sqlite-net row pairing a name with a text code under an auto-assigned ID.
 */
using SQLite;

namespace TellaVik.Clases
{
    public class Cls_CEDIS
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string NOMBRE { get; set; }
        public string CODIGO { get; set; }
    }
}
