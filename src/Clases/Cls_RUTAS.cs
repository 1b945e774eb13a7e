/*
 * Defines a sqlite-net route row with the route name and code, its CEDI name and code as text, and
 * an integer tipo_fact.
 */
using SQLite;

namespace TellaVik.Clases
{
    public class Cls_RUTAS
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string NOMBRERUTA { get; set; }
        public string CODIGORUTA { get; set; }
        public string NOMBRECEDI { get; set; }
        public string CODIGOCEDI { get; set; }
        public int tipo_fact { get; set; }
    }
}
