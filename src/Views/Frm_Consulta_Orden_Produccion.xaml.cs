/*
 * Shows production orders for one date in lsvDetalle, reloading them when the page appears, when
 * Consultar is pressed, or after a successful send. Each lookup goes through
 * App.Database.DevuelveUltima_Orden_Produccion_Tanque with a date. Sending goes through DB_SQL
 * while the page is disabled and a loading indicator shows. Selecting an order opens a detail page
 * that receives it as Encabezado.
 */
using System;
using TellaVik.Clases;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_Consulta_Orden_Produccion : ContentPage
    {
        public Frm_Consulta_Orden_Produccion()
        {
            InitializeComponent();
        }

        async void BtnConsultar(object sender, EventArgs e)
        {
            // The list follows the date chosen in FechaIngreso, not the current date.
            DateTime Fecha = FechaIngreso.Date.Value;
            lsvDetalle.ItemsSource = await App.Database.DevuelveUltima_Orden_Produccion_Tanque(Fecha);
        }

        async void btnEnviar(object sender, EventArgs e)
        {
            this.cargando.IsVisible = true;
            // Disabling the page blocks repeat taps until the send finishes, and both exit paths
            // enable it again.
            this.IsEnabled = false;
            // A false result is reported as a connection problem and leaves the list unchanged.
            if (!await DB_SQL.Escribe_Orden_Produccion(mensaje))
            {
                this.cargando.IsVisible = false;
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);
                this.IsEnabled = true;
                return;
            }

            this.cargando.IsVisible = false;
            // After a successful send the list uses the adjusted current date, not the picker's
            // date.
            lsvDetalle.ItemsSource = await App.Database.DevuelveUltima_Orden_Produccion_Tanque(App.Database.GetAdjustedDateTime());
            this.IsEnabled = true;
            return;
        }

        private void lsvDetalle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // SelectedItem is null when the selection is cleared, which must not navigate.
            if (e.SelectedItem == null)
                return;
            NavegarDetalle(e.SelectedItem as Cls_ORDEN_PRODUCCION);
        }

        void NavegarDetalle(Cls_ORDEN_PRODUCCION detalle)
        {
            Frm_Consulta_Orden_Produccion_Detalles page = new Frm_Consulta_Orden_Produccion_Detalles();
            page.Encabezado = detalle;

            // PushAsync is not awaited, so this method returns before navigation completes.
            this.Navigation.PushAsync(page);
        }

        protected override async void OnAppearing()
        {
            lsvDetalle.ItemsSource = await App.Database.DevuelveUltima_Orden_Produccion_Tanque(App.Database.GetAdjustedDateTime());
            // The picker is set to the same date used for the list so the two agree.
            FechaIngreso.Date = App.Database.GetAdjustedDateTime();
            base.OnAppearing();
        }
    }
}
