/*
 * Lists the discharge report for one date from the local database and lets the user send data
 * upstream. On appearing, the page loads the list for the adjusted current date and sets the date
 * picker to that date. The query button reloads the list for the picked date. Sending locks the
 * page, shows a spinner, and reloads the current list only on success. Tapping a row opens its
 * detail page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TellaVik.Clases;
using Xamarin.CommunityToolkit.Extensions;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_Consulta_Descargas : ContentPage
    {

        public Frm_Consulta_Descargas()
        {
            InitializeComponent();
        }

        private async void BtnConsultar(object sender, EventArgs e)
        {
            DateTime fecha=(DateTime)this.FechaIngreso.Date;
            lsvDetalle.ItemsSource = await App.Database.DevuelveUltimoReporteDescargas(fecha);

        }

        private async void btnEnviar(object sender, EventArgs e)
        {
            this.cargando.IsVisible = true;
            // Disabling the page blocks a second send while one is still awaiting; both branches
            // below enable it again.
            this.IsEnabled = false;

            if (!await DB_SQL.Escribe_DESCARGA(this.mensaje))
            {
                this.cargando.IsVisible = false;
                // A false result is shown as a 10-second toast, and the list is left unchanged.
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);
                this.IsEnabled = true;
               
            }
            else
            {
                this.cargando.IsVisible = false;
                lsvDetalle.ItemsSource = await App.Database.DevuelveUltimoReporteDescargas(App.Database.GetAdjustedDateTime());
                this.IsEnabled = true;

            }
        }

        private void NavegarDetalle(Cls_Descargas_Graneleras_VRS_Facturacion detalle)
        {
            Frm_Consulta_Descargas_Detalles ui=new Frm_Consulta_Descargas_Detalles();
            ui.EncabezadoDescargaERP = detalle;
            Navigation.PushAsync(ui);
        }

        private void lsvDetalle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                NavegarDetalle(e.SelectedItem as Cls_Descargas_Graneleras_VRS_Facturacion);

            }
        }

        protected async override void OnAppearing()
        {

            lsvDetalle.ItemsSource = await App.Database.DevuelveUltimoReporteDescargas(App.Database.GetAdjustedDateTime());

            // Sets the picker to the date of the list just loaded.
            FechaIngreso.Date = App.Database.GetAdjustedDateTime();


            base.OnAppearing();
        }
    }
}
