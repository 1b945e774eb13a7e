/*
 * Describes a warehouse row for sqlite-net and adds NombreTipo, a read-only label built from
 * Nombre and Tipo.
 */
using SQLite;
using Xamarin.Forms;


namespace TellaVik.Clases
{
    public class Cls_lista_Bodegas
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public int CodigoCisterna { get; set; }
        public string Tipo { get; set; }
        public double Capacidad { get; set; }
        public double Densidad { get; set; }
        public string Responsable { get; set; }
        public string Observaciones { get; set; }
        public string ubicacion { get; set; }
        public string Nombre { get; set; }
        /// <summary>
        /// The label is rebuilt on each read, so it follows any later change to Nombre or Tipo. For
        /// example, Nombre "Tanque 1" and Tipo "Fijo" give "Tanque 1 - Fijo". A null part becomes
        /// empty text, so a null Nombre gives " - Fijo".
        /// </summary>
        public string NombreTipo { get { return ObtenerNombreTipo(); } }
        private string ObtenerNombreTipo()
        {
            return (this.Nombre+" - "+this.Tipo);
        }
    }
}
