/*
 * Lists an inventory adjustment for a date: the picked date on query, or the adjusted current date
 * when the page appears and after a successful send, which disables the page and shows a loading
 * indicator.
 */
using System;
using TellaVik.Clases;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_Consulta_Ajuste_Inventario : ContentPage
    {

        public Frm_Consulta_Ajuste_Inventario()
        {
            InitializeComponent();
        }

        private async void BtnConsultar(object sender, EventArgs e)
        {
            var fecha = FechaIngreso.Date.Value;
            lsvDetalle.ItemsSource = await App.Database.DevuelveUltimoAjusteInventario( fecha);
        }

        private async void btnEnviar(object sender, EventArgs e)
        {
            cargando.IsVisible = true;
            // The page stays disabled during the send, so it cannot start twice. Both exits below
            // re-enable it.
            IsEnabled = false;

            if (!await DB_SQL.Escribe_Ajuste_Inventario(mensaje))
            {
                cargando.IsVisible = false;
                // On failure the toast stays up for 10000 ms and the list is left unchanged.
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);
                IsEnabled = true;
                return;
            }

            cargando.IsVisible = false;

            // The list reloads for the adjusted current date, not the picker's date.
            lsvDetalle.ItemsSource = await App.Database.DevuelveUltimoAjusteInventario(App.Database.GetAdjustedDateTime());
            IsEnabled = true;
        }

        protected async override void OnAppearing()
        {
            lsvDetalle.ItemsSource = await App.Database.DevuelveUltimoAjusteInventario(App.Database.GetAdjustedDateTime()); 

            FechaIngreso.Date = App.Database.GetAdjustedDateTime();
            base.OnAppearing();
        }
    

        private void lsvDetalle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

        }
    }
}
