/*
 * A user's settings as a SQLite row: integrated user ID, email, route, CEDI, printer, device,
 * company, invoice type and text flags for each menu and for administrator.
 */
namespace TellaVik.Clases
{
    public class Cls_USUARIO_SQLITE
    {
        /// <summary>
        /// Unlike the other tables here, this key has no auto-increment, so the caller must supply
        /// the ID, and a second insert with the same ID clashes with the primary key.
        /// </summary>
        [SQLite.PrimaryKey]
        public int ID { get; set; }
        public string IDUSUARIOINTEGRADO { get; set; }
        public string CORREO { get; set; }
        public string CEDULA { get; set; }
        public string PASSWORD { get; set; }
        public string RUTA { get; set; }
        public string CEDI { get; set; }
        public string IMPRESORA { get; set; }
        public string IDDispositivo { get; set; }
        public string MenuCilindros { get; set; }
        public string MenuCilza { get; set; }
        public string MenuGranel { get; set; }
        public string MenuCarburación { get; set; }
        public string MenuCentroComerciales { get; set; }
        public string EsAdministrador { get; set; }
        public int TipoFactura { get; set; }
        public string Compania { get; set; }
        public string nombre { get; set; }
    }
}
