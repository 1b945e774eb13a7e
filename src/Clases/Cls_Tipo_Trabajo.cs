/*
 * Defines a sqlite-net work type row with an integer code, a name, a description, a TIPO text and
 * a NombreTipo text.
 */
using SQLite;

namespace TellaVik.Clases
{
    public class Cls_Tipo_Trabajo
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public int CODIGO { get; set; }
        public string NOMBRE { get; set; }
        public string DESCRIPCION { get; set; }
        public string TIPO { get; set; }
        public string NombreTipo { get; set; }
    }
}
