/*
 * Lists corrective maintenance requests from the local database by date and sends a request to the
 * server. When the page appears or a send succeeds, the list uses the adjusted current date; the
 * query button uses the picker's date.
 */
using System;
using System.Collections.Generic;
using TellaVik.Clases;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_Consulta_Solicitud_MantenimientoCorrectivo : ContentPage
    {
        public List<Cls_Solicitud_Mantenimiento_Correctivo> ItemsDetalles { get; set; }

        public Frm_Consulta_Solicitud_MantenimientoCorrectivo()
        {
            InitializeComponent();
        }

        private async void BtnConsultar(object sender, EventArgs e)
        {
            // Date is nullable here, so Value throws if the picker holds no date.
            DateTime fecha = FechaIngreso.Date.Value;

            lsvDetalle.ItemsSource = await App.Database.DevuelveUltimoSolicitudMantenimientoCorrectivo(fecha);
        }

        private async void btnEnviar(object sender, EventArgs e)
        {
            cargando.IsVisible = true;

            // Disabling the whole page blocks repeated taps while the send is pending, and both
            // result branches enable it again.
            IsEnabled = false;

            var resultado = await DB_SQL.Escribe_Solicitud_Mantenimiento_Correctivo_SQL(mensaje);

            if (!resultado)
            {
                cargando.IsVisible = false;
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);
                IsEnabled = true;
            }
            else
            {
                cargando.IsVisible = false;

                // A successful send reloads the list for the adjusted current date, not for the
                // date shown in the picker.
                lsvDetalle.ItemsSource = await App.Database.DevuelveUltimoSolicitudMantenimientoCorrectivo(App.Database.GetAdjustedDateTime());

                IsEnabled = true;
            }
        }

        private void lsvDetalle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
        }

        protected override async void OnAppearing()
        {
            lsvDetalle.ItemsSource = await App.Database.DevuelveUltimoSolicitudMantenimientoCorrectivo(App.Database.GetAdjustedDateTime());

            // Each time the page appears, the picker is reset to the adjusted current date,
            // replacing any date picked earlier.
            FechaIngreso.Date = App.Database.GetAdjustedDateTime();

            base.OnAppearing();
        }
    }
}
