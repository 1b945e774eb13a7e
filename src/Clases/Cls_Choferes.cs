/*
 * Defines a sqlite-net row holding a name and a Cedula text under an auto-assigned ID.
 */
using SQLite;

namespace TellaVik.Clases
{
    public class Cls_Choferes
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string Nombre { get; set; }
        public string Cedula { get; set; }
    }
}
