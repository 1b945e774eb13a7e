/*
 * Lists tank cut records for one date and sends them through DB_SQL. When the page appears, it
 * loads the list for the adjusted current date and sets the date picker to match. Consultar
 * reloads the list for the picked date. Enviar shows the loading indicator and disables the page
 * until the write finishes.
 */
using System;
using TellaVik.Clases;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Extensions;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_Consulta_Cortes_Tanques : ContentPage
    {
        public Frm_Consulta_Cortes_Tanques()
        {
            InitializeComponent();
        }

        private async void BtnConsultar(object sender, EventArgs e)
        {
            var FechaActual = FechaIngreso.Date.Value;
            lsvDetalle.ItemsSource = await App.Database.DevuelveUltimo_Corte_De_Tanques(FechaActual);
        }

        private async void btnEnviar(object sender, EventArgs e)
        {
            cargando.IsVisible = true;
            // Disabling the whole page blocks repeat taps while the write is still pending.
            this.IsEnabled = false;
            bool enviado = await DB_SQL.Escribe_Corte_De_Tanques(mensaje);
            // On a failed send, the list is not reloaded; the page is re-enabled only after a
            // 10000 ms toast.
            if (enviado == false)
            {
                cargando.IsVisible = false;
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);
                this.IsEnabled = true;
                return;
            }
            cargando.IsVisible = false;

            // After a successful send, the list reloads for the adjusted current date, not the
            // date chosen in the picker.
            lsvDetalle.ItemsSource = await App.Database.DevuelveUltimo_Corte_De_Tanques(App.Database.GetAdjustedDateTime());
            this.IsEnabled = true;
        }

        protected override async void OnAppearing()
        {
            lsvDetalle.ItemsSource = await App.Database.DevuelveUltimo_Corte_De_Tanques(App.Database.GetAdjustedDateTime());
            FechaIngreso.Date = App.Database.GetAdjustedDateTime();
            base.OnAppearing();
        }

        private void lsvDetalle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

        }
    }
}
