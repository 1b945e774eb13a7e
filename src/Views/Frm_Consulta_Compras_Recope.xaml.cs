/*
 * Lets the user view purchase records from the local database for a date chosen in a picker, and
 * send `mensaje` through `DB_SQL.Escribe_Compras_Recope`. On appearing and after a successful
 * send, the list shows records for the database's adjusted current date. While a send runs, the
 * page is disabled and the loading indicator is shown.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SignaturePad.Forms;
using TellaVik.Clases;
using Xamarin.CommunityToolkit.Extensions;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_Consulta_Compras_Recope : ContentPage
    {
        public Frm_Consulta_Compras_Recope()
        {
            InitializeComponent();
        }

        async void BtnConsultar(object sender, EventArgs e)
        {
            DateTime Fecha = (DateTime)FechaIngreso.Date;
            // Reloads the list with records for the picked date.
            lsvDetalle.ItemsSource = await App.Database.DevuelveUltimoComprasRecope(Fecha);
        }

        async void btnEnviar(object sender, EventArgs e)
        {
            cargando.IsVisible = true;
            // Disabling the whole page keeps the user from starting a second send while one is
            // still running.
            IsEnabled = false;

            var enviado = await DB_SQL.Escribe_Compras_Recope(mensaje);

            // On a false result, the page shows a ten-second no-connection toast, is re-enabled
            // and stops without refreshing the list.
            if (!enviado)
            {
                cargando.IsVisible = false;
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);
                this.IsEnabled = true;
                return;
            }

            cargando.IsVisible = false;

            // After a successful send, the list reloads for the adjusted current date, not the
            // picked date.
            lsvDetalle.ItemsSource = await App.Database.DevuelveUltimoComprasRecope(App.Database.GetAdjustedDateTime());
            IsEnabled = true;

        }
        void lsvDetalle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
        }
        protected override async void OnAppearing()
        {
            lsvDetalle.ItemsSource = await App.Database.DevuelveUltimoComprasRecope(App.Database.GetAdjustedDateTime());
            // Sets the picker to that same adjusted date so it matches the loaded list.
            FechaIngreso.Date = App.Database.GetAdjustedDateTime();
            base.OnAppearing();
        }
    }

}
