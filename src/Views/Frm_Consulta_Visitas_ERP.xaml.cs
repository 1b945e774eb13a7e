/*
 * Lists ERP visit records stored locally for a chosen date, sends visits and their attachments to
 * a remote SQL store, and opens a materials or files page for a tapped visit. On appearing, the
 * list and date picker both take the adjusted current date. The query button reloads the list for
 * the picked date. Sending writes visits first, then attachments.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Extensions;
using TellaVik.Clases;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    
    public partial class Frm_Consulta_Visitas_ERP : ContentPage
    {
        
        public Frm_Consulta_Visitas_ERP()
        {
            InitializeComponent();
        }
        protected override async void OnAppearing()
        {
            lsvDetalle.ItemsSource = await App.Database.DevuelveUltimoVistasERP(App.Database.GetAdjustedDateTime());
            FechaIngreso.Date = App.Database.GetAdjustedDateTime();
            base.OnAppearing();
        }
        private async void BtnConsultar(object sender, EventArgs e)
        {
            DateTime _fecha = FechaIngreso.Date.Value;
            lsvDetalle.ItemsSource = await App.Database.DevuelveUltimoVistasERP(_fecha);
        }
        private async void btnEnviar(object sender, EventArgs e)
        {
            cargando.IsVisible = true;
            // Disables the whole page so no second send can start while the writes are running.
            IsEnabled = false;
            // A false result is shown as a connectivity toast that lasts 10000 ms.
            bool result = await DB_SQL.Escribe_Visitas_ERP_SQL(mensaje);
            if (result == false)
            {
                cargando.IsVisible = false;
                await this.DisplayToastAsync($"No hay Internet Verifique Conexión", 10000);
            }
            else {
                cargando.IsVisible = false;
                // After a successful write, the list reloads for the adjusted current date, not
                // the date in the picker.
                lsvDetalle.ItemsSource = await App.Database.DevuelveUltimoVistasERP(App.Database.GetAdjustedDateTime()); }
            // Attachments are sent whether or not the visit write succeeded; the page is enabled
            // again only once they are done.
            result = await DB_SQL.Escribe_Adjuntos_SQL(mensaje);
            if (result == false)
            {
                await this.DisplayToastAsync($"No hay Internet Verifique Conexión", 10000);
            }
            IsEnabled = true;
        }
        private async void lsvDetalle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // A cleared selection arrives as null and asks nothing.
            if (e.SelectedItem == null)
                return;
            // The accept button ("Materiales") returns true and opens the materials page; the
            // cancel button ("Imagenes") returns false and opens the files page.
            bool answer = await DisplayAlert("Alert", "¿Que desea visualizar?", "Materiales", "Imagenes");
            if (answer)
            { if (e.SelectedItem != null) { NavegarDetalle(e.SelectedItem as Cls_Visitas_ERP); } }
            else{ if (e.SelectedItem != null) { NavegarImagenes(e.SelectedItem as Cls_Visitas_ERP); } }

        }
        /// <summary>
        /// Passes the visit and the type "VisitaTecnica" to the materials page, then pushes it
        /// without awaiting.
        /// </summary>
        private void NavegarDetalle(Cls_Visitas_ERP detalle)
        {
            Frm_Consuta_Lista_Materiales page = new Frm_Consuta_Lista_Materiales();
            page.EncabezadoVistaERP = detalle;
            page.tipo = "VisitaTecnica";
            Navigation.PushAsync(page);
        }
        /// <summary>
        /// Does the same as the materials branch, but opens the files page.
        /// </summary>
        private void NavegarImagenes(Cls_Visitas_ERP detalle)
        {
            Frm_MuestraArchivos page = new Frm_MuestraArchivos();
            page.EncabezadoVistaERP = detalle;
            page.tipo = "VisitaTecnica";
            Navigation.PushAsync(page);
        }
    }
}
