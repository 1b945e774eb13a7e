/*
 * A SQLite user row with name, email, password, code and identity number; SQLite assigns its ID on
 * insert.
 */
namespace TellaVik.Clases
{
    public class Cls_USUARIOS
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int ID { get; set; }
        public string NOMBRE { get; set; }
        public string CORREO { get; set; }
        public string PASSWORD { get; set; }
        public string CODIGO { get; set; }
        public string CEDULA { get; set; }
    }
}
