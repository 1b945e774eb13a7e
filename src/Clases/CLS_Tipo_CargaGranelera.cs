/*
 * Defines a sqlite-net lookup row pairing a name with an integer code, keyed by an auto-assigned
 * ID.
 */
using SQLite;

namespace TellaVik.Clases
{
    public class CLS_Tipo_CargaGranelera
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string NOMBRE { get; set; }
        public int Codigo { get; set; }
    }
}
