/*
 * Lists technical service reports from the local database for a chosen date and opens a report's
 * attached files when one is tapped. Each time the page appears, it reloads the list and resets
 * the date picker to App.Database.GetAdjustedDateTime(). The send button uploads reports and then
 * attachments to the remote SQL store, and reloads the list only when the report upload succeeds.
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
    public partial class Frm_Consulta_Reporte_Servicio_Tecnico : ContentPage
    {
        public List<Cls_ReporteServicioTecnico> ItemsDetalles { get; set; }
        public Frm_Consulta_Reporte_Servicio_Tecnico()
        {
            InitializeComponent();
        }

        private async void BtnConsultar(object sender, EventArgs e)
        {
            var date = FechaIngreso.Date.Value;

            // Replaces the whole list with what the local database returns for the picked date.
            lsvDetalle.ItemsSource = await App.Database.DevuelveUltimoReporteServicioTecnico(date);
        }
        private async void btnEnviar(object sender, EventArgs e)
        {
            // The spinner shows and the whole page is disabled so a second tap cannot start
            // another upload; both branches below turn it back on.
            cargando.IsVisible = true;
            this.IsEnabled = false;

            //Verifica que hay conexion con la base remota
            if (await DB_SQL.Escribe_Reporte_Servicio_Tecnico_SQL(mensaje) == false)
            {
                cargando.IsVisible = false;
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);
                this.IsEnabled = true;
            }
            else
            {
                cargando.IsVisible = false;
                // Reloads with the adjusted current date, not the date shown in the picker.
                lsvDetalle.ItemsSource = await App.Database.DevuelveUltimoReporteServicioTecnico(App.Database.GetAdjustedDateTime());
                this.IsEnabled = true;
            }

            //Verifica que hay conexion con la base remota para archivos
            if (await DB_SQL.Escribe_Adjuntos_SQL(mensaje) == false)
            {
                // Attachments are sent even after the report upload failed, so two toasts can
                // appear in a row.
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);
                this.IsEnabled = true;

            }


        }

        async void lsvDetalle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

            // ItemSelected also fires with a null item when the selection is cleared.
            if (e.SelectedItem != null)
            {
                NavegarImagenes(e.SelectedItem as Cls_ReporteServicioTecnico);
            }
        }
        private void NavegarImagenes(Cls_ReporteServicioTecnico detalle)
        {
            // PushAsync below is not awaited, so this method returns before the files page is
            // shown.
            var detailPage = new Frm_MuestraArchivos();

            // Asignar las propiedades necesarias
            detailPage.EncabezadoReporteTecnico = detalle;
            detailPage.tipo = "ReporteServicioTecnico";

            // Navegar a la nueva página
            Navigation.PushAsync(detailPage);
        }

        protected override async void OnAppearing()
        {
           this.lsvDetalle.ItemsSource = await App.Database.DevuelveUltimoReporteServicioTecnico(App.Database.GetAdjustedDateTime());
            // The picker is set after the list loads, from the same adjusted time source.
            FechaIngreso.Date = App.Database.GetAdjustedDateTime();
            base.OnAppearing();

        }
    }
}
