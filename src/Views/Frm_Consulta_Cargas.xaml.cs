/*
 * Lists load report entries stored in the local database for a chosen date and sends loads to a
 * SQL server. When the page appears, and after each successful send, the list and date picker
 * reset to the adjusted current date. The consult button reloads the list for whatever date is
 * picked.
 */
using System;
using System.Data.SqlClient;
using TellaVik.Clases;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_Consulta_Cargas : ContentPage
    {
        public Frm_Consulta_Cargas()
        {
            InitializeComponent();
            
        }



        private async void BtnConsultar(object sender, EventArgs e)
        {
            DateTime fecha;
            // Reading .Value throws if the picker holds no date.
            fecha = FechaIngreso.Date.Value;
            lsvDetalle.ItemsSource = await App.Database.DevuelveUltimoReporteCargas(fecha);
        }

        private async void btnEnviar(object sender, EventArgs e)
        {
            
            cargando.IsVisible = true;
            // Disabling the whole page blocks a second send while the remote write is pending.
            IsEnabled = false;

            var response = await DB_SQL.Escribe_Cargas_SQL(mensaje);
            if (response == false)
            {
                // A false result is shown as a connectivity problem, and the page is re-enabled so
                // the user can retry with the list left unchanged.
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);
                cargando.IsVisible = false;
                IsEnabled = true;
                return;
            }
            else
            {

                cargando.IsVisible = false;

                // After a successful write, the list reloads for the adjusted current date, not
                // the date in the picker.
                lsvDetalle.ItemsSource = await App.Database.DevuelveUltimoReporteCargas(App.Database.GetAdjustedDateTime());
                IsEnabled = true;
            }
        }
        
   

        async void lsvDetalle_ItemSelected(System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {

        }

        protected async override void OnAppearing()
        {
            lsvDetalle.ItemsSource = await App.Database.DevuelveUltimoReporteCargas(App.Database.GetAdjustedDateTime());
            FechaIngreso.Date = App.Database.GetAdjustedDateTime();
            base.OnAppearing();
        }
    }
}
