/*
 * Defines a sqlite-net row holding a SERVIDOR text under an auto-assigned ID.
 */
using Xamarin.Forms;
using SQLite;

namespace TellaVik.Clases
{
    public class Cls_Conexion
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string SERVIDOR { get; set; }
    }
}
