/*
 * Defines a sqlite-net cylinder type row pairing a name with an integer code under an
 * auto-assigned ID.
 */
using SQLite;

namespace TellaVik.Clases
{
    public class Cls_TIPO_CILINDRO_REMESA
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string NOMBRE { get; set; }
        public int Codigo { get; set; }
    }
}
