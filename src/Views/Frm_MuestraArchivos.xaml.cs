/*
 * Lists the attachments of a technical visit or a technical service report and shows the image of
 * the one tapped. Callers set one header field and tipo before the page appears; OnAppearing
 * copies that header's ID into TXTID, then loads the matching attachments by that ID.
 */
using TellaVik.Clases;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_MuestraArchivos : ContentPage
    {
        //// 1. VISITAS TECNICAS
        public Cls_Visitas_ERP EncabezadoVistaERP;

        // 2. SERVICIOS TECNICOS
        public Cls_ReporteServicioTecnico EncabezadoReporteTecnico;
        public string tipo;

        public Frm_MuestraArchivos()
        {
            InitializeComponent();
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            //// 1. VISITAS TECNICAS
            try
            {
                // An unset header throws here and the empty catch skips it; if both headers are
                // set, the service report ID below overwrites this one.
                TXTID.Text = EncabezadoVistaERP.ID.ToString();
            }
            catch { }

            // 2. SERVICIOS TECNICOS
            try
            {
                TXTID.Text = EncabezadoReporteTecnico.ID.ToString();
            }
            catch { }

            // tipo must match one of these strings exactly, or the list stays empty.
            if (tipo == "VisitaTecnica")
                lsvDetalle.ItemsSource = await App.Database.DevuelveAdjuntos(int.Parse(TXTID.Text));
            if (tipo == "ReporteServicioTecnico")
                lsvDetalle.ItemsSource = await App.Database.DevuelveAdjuntoServiciosTecnicos(int.Parse(TXTID.Text));
        }

        private async void lsvDetalle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // A cleared selection arrives as null and leaves the current image shown.
            if (e.SelectedItem != null)
            {
                Cls_Archivos_Adjuntos oDatos = e.SelectedItem as Cls_Archivos_Adjuntos;
                byte[] img = oDatos.Imagen;
                // Every factory call gets a new stream over the bytes, so a reload reads the image
                // from its start.
                Imagenes.Source = ImageSource.FromStream(() => { return new System.IO.MemoryStream(img); });
            }
        }
    }
}
