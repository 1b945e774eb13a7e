/*
 * Lists the latest fuel supply records from the local database for a chosen date, and sends supply
 * data to the SQL server. The list is filled on appearing, on query, and after a send that reports
 * success, each time through the same database call.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TellaVik.Clases;
using Xamarin.CommunityToolkit.Extensions;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_Consulta_Suministro_Combustible_Unidades : ContentPage
    {
        public Frm_Consulta_Suministro_Combustible_Unidades()
        {
            InitializeComponent();
        }

        private async void BtnConsultar(object sender, EventArgs e)
        {
            // Uses the picker's selected date, so a date must be set before querying.
            lsvDetalle.ItemsSource = await App.Database.DevuelveUltimoSuministroCombustible(FechaIngreso.Date.Value);
        }

        private async void btnEnviar(object sender, EventArgs e)
        {
            cargando.IsVisible = true;
            // Disabling the whole page blocks repeated taps while the send runs; both branches
            // turn it back on.
            IsEnabled = false;
            bool estadoConexion = await Clases.DB_SQL.Escribe_Suministro_Combustible_SQL(mensaje);

            // A false result is treated as no connection, and the list is left unchanged.
            if (estadoConexion == false)
            {
                cargando.IsVisible = false;
                // The toast stays on screen for 10000 milliseconds.
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);
                IsEnabled = true;
            }
            else
            {

                cargando.IsVisible = false;
                lsvDetalle.ItemsSource = await App.Database.DevuelveUltimoSuministroCombustible(FechaIngreso.Date.Value);
                IsEnabled = true;
            }
        }

        protected override async void OnAppearing()
        {
           
            // Fills the list with the adjusted current date, then sets the picker to that same
            // date so both show the same day.
            lsvDetalle.ItemsSource = await App.Database.DevuelveUltimoSuministroCombustible(App.Database.GetAdjustedDateTime());
            FechaIngreso.Date = App.Database.GetAdjustedDateTime();

            base.OnAppearing();
        }

        private void lsvDetalle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

        }
    }
}
