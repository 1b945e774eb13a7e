/*
 * Lists change records for a picked date from the local database, sends pending changes, and opens
 * a detail page for a tapped record. Each time the page appears, the date picker resets to the
 * database's adjusted current time. After a successful send, the list reloads by that time, not
 * the picked date.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TellaVik.Clases;
using Xamarin.CommunityToolkit.Extensions;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_Consulta_Confirmacion_Cambios : ContentPage
    {
        public Frm_Consulta_Confirmacion_Cambios()
        {
            InitializeComponent();
        }

        private async void BtnConsultar(object sender, EventArgs e)
        {
            // Date is nullable here, so Value throws if the picker holds no date.
            lsvDetalle.ItemsSource = await App.Database.DevuelveCambios(FechaIngreso.Date.Value);
        }

        private async void btnEnviar(object sender, EventArgs e)
        {
            cargando.IsVisible = true;
            // Disabling the page blocks repeat taps while the send runs, and both exit paths
            // enable it again.
            IsEnabled = false;
            if (await DB_SQL.Escribe_Cambios_Pendientes(mensaje) == false)
            {
                cargando.IsVisible = false;
                // A false result is reported as missing connectivity, and the list is left as it
                // was.
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);
                IsEnabled = true;
                return;
            }

            cargando.IsVisible = false;
            lsvDetalle.ItemsSource = await App.Database.DevuelveCambios(App.Database.GetAdjustedDateTime());
            IsEnabled = true;
        }
        
        protected override async void OnAppearing()
        {
            FechaIngreso.Date = App.Database.GetAdjustedDateTime();
            App.Database.GetAdjustedDateTime();
            base. OnAppearing();
        }

        private void lsvDetalle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // A deselection arrives as null and is ignored.
            if (e.SelectedItem == null)
                return;
            // The as cast yields null for any other item type, and that null is passed on to the
            // detail page.
            NavegarDetalle(e.SelectedItem as Cls__VALIDAR_CAMBIOS);
        }

        private void NavegarDetalle(Cls__VALIDAR_CAMBIOS detalle)
        {
            Frm_Consulta_Confirmacion_Cambios_Detalles frm = new Frm_Consulta_Confirmacion_Cambios_Detalles();
            frm.EncabezadoCambios = detalle;
            Navigation.PushAsync(frm);
        }
    }
}
