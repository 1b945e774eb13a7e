/*
 * Holds the warehouse fields of Cls_lista_Bodegas plus a fleet code and a plate, with the same
 * NombreTipo label. It declares no primary key, so ID here is an ordinary value.
 */
using SQLite;
using Xamarin.Forms;


namespace TellaVik.Clases
{
    public class Cls_lista_Bodegas_Flotas
    {
        public int ID { get; set; }
        public int CodigoCisterna { get; set; }
        public string Tipo { get; set; }
        public double Capacidad { get; set; }
        public double Densidad { get; set; }
        public string Responsable { get; set; }
        public string Observaciones { get; set; }
        public string ubicacion { get; set; }
        public string Nombre { get; set; }
        public int CodigoFlota { get; set; }
        public string PLACA { get; set; }
        /// <summary>
        /// Builds the label the same way as Cls_lista_Bodegas: Nombre, then " - ", then Tipo, with
        /// null parts read as empty text. When both are null the result is " - ".
        /// </summary>
        public string NombreTipo { get { return ObtenerNombreTipo(); } }
        private string ObtenerNombreTipo()
        {
            return (this.Nombre + " - " + this.Tipo);
        }
    }
}
