/*
 * Lists cylinder transfer records from the local database for a chosen date, uploads them through
 * DB_SQL, and opens a detail page for a tapped record. The list always reloads from App.Database,
 * so after an upload or a new query it shows what is stored locally.
 */
using System;
using TellaVik.Clases;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Extensions;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_Consulta_TRASLADOS_CILINDROS : ContentPage
    {
        public Frm_Consulta_TRASLADOS_CILINDROS()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Uses the date picked in FechaIngreso, not the adjusted current date that the other
        /// methods use.
        /// </summary>
        private async void BtnConsultar(object sender, EventArgs e)
        {
            DateTime fecha_Consul = FechaIngreso.Date.Value;
            lsvDetalle.ItemsSource = await App.Database.DevuelveUltimoTraslado_Cilindros(fecha_Consul);
        }

        private async void btnEnviar(object sender, EventArgs e)
        {
            // The spinner and the disabled page block a second send while the upload runs. Both
            // are restored on failure and on success.
            cargando.IsVisible = true;
            IsEnabled = false;
            if (!await DB_SQL.Escribe_Traslados_Cilindros(mensaje))
            {
                cargando.IsVisible = false;
                // The toast stays for 10000 ms, which is 10 seconds.
                await this.DisplayToastAsync("No hay Internet Verifique Conexión",10000);
                IsEnabled= true;
                return;
            }
            cargando.IsVisible = false;
            // Reloads for the adjusted current date, even when the user had queried another date.
            lsvDetalle.ItemsSource = await App.Database.DevuelveUltimoTraslado_Cilindros(App.Database.GetAdjustedDateTime());
            IsEnabled = true;
        }

        protected override async void OnAppearing()
        {
            lsvDetalle.ItemsSource = await App.Database.DevuelveUltimoTraslado_Cilindros(App.Database.GetAdjustedDateTime());
            // Runs on every appearance, so returning from the detail page resets the picker and
            // list to the adjusted current date.
            FechaIngreso.Date = App.Database.GetAdjustedDateTime();
            base.OnAppearing();
        }

        void NavegarDetalle(Cls_TRASLADO_DE_CILINDROS detalle)
        {
            Frm_Consulta_TRASLADOS_CILINDROS_DETALLES page = new Frm_Consulta_TRASLADOS_CILINDROS_DETALLES();
            // The tapped record is passed as Encabezado so the detail page can load its lines. The
            // push is not awaited.
            page.Encabezado = detalle;
            Navigation.PushAsync(page);
        }

        private void lsvDetalle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var detalle = e.SelectedItem as Cls_TRASLADO_DE_CILINDROS;
            // A deselect also raises this event with a null item, which is ignored.
            if (detalle == null)
                return;
            NavegarDetalle(detalle);
        }


    }
}
