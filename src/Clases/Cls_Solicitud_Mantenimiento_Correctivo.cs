/*
 * Describes a corrective maintenance request row for sqlite-net. It holds mileage, work type and
 * fleet ids, a serial, a comment, the user, route and CEDI, a float company id, the user's Cedula,
 * a date and a PROCESADO flag.
 */
using SQLite;
using System;

namespace TellaVik.Clases
{
    public class Cls_Solicitud_Mantenimiento_Correctivo
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public float Kilomentraje { get; set; }
        /// <summary>
        /// These ids are plain ints with no relation attribute, so sqlite-net does not check them
        /// against other tables.
        /// </summary>
        public int ID_Trabajo { get; set; }
        public int ID_Flota { get; set; }
        public string Serie { get; set; }
        public string Comentario { get; set; }
        public string IDUSUARIOINTEGRADO { get; set; }
        public string Ruta { get; set; }
        public string Cedi { get; set; }
        public bool PROCESADO { get; set; }
        public float ID_Compania { get; set; }
        public string CedulaUsuario { get; set; }
        public DateTime FECHA { get; set; }
    }
}
