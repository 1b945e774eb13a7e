/*
 * Collects bulk unloading entries for a chosen fleet unit and stores them under one header record.
 * GuardaDetalles turns the date, time, litres and notes fields into an entry and adds it to the
 * in-memory ItemsDetalles list, and ItemBorrar can remove entries from that list. BTNGUARDA then
 * saves the header and copies its ID into each entry before saving it. After that it attempts a
 * send and returns to the shell. OnAppearing fills the fleet picker, which needs a selection
 * before anything is stored.
 */
using System;
using System.Collections.Generic;
using TellaVik.Clases;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Xamarin.CommunityToolkit.Extensions;
using Location = Xamarin.Essentials.Location;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class frm_Descargas_Graneleras_vrs_Facturacion : ContentPage
    {
        /// <summary>
        /// Entries exist only in this list until BTNGUARDA saves them, and nothing on this page
        /// stores them earlier.
        /// </summary>
        public List<Cls_Descargas_Graneleras_VRS_Facturacion_Detalles> ItemsDetalles { get; set; }

        public frm_Descargas_Graneleras_vrs_Facturacion()
        {
            InitializeComponent();

            ItemsDetalles = new List<Cls_Descargas_Graneleras_VRS_Facturacion_Detalles>();
        }
        private async void BTNGUARDA(System.Object sender, System.EventArgs e)
        {
            var Detalle = new Cls_Descargas_Graneleras_VRS_Facturacion();

            Detalle.UsuarioIntGrado = App.UsuarioActualApp.IDUSUARIOINTEGRADO;
            Detalle.Fecha = App.Database.GetAdjustedDateTime();
            Detalle.Procesado = false;

            // The picker's items come from GetFLOTASListaCompletaAsync in OnAppearing. With no
            // selection this is null, and the method stops before any record is stored.
            Cls_FLOTA_TODAS FlotaSelectedModel = (Cls_FLOTA_TODAS)ComboFlota.SelectedItem;

            if (FlotaSelectedModel != null)
            {
                Detalle.Nplaca = FlotaSelectedModel.PLACA;
                Detalle.CodigoPlaca = FlotaSelectedModel.CODIGO;
            }
            else
            {
                await DisplayAlert("Alert", "Seleccionar Flota", "OK");
                return;
            }


            try
            {
                // The cached position is tried first, and a fresh fix is requested only when there
                // is none, waiting up to 30 seconds. An exception from either call is swallowed,
                // so GPS stays unset and saving still goes ahead.
                var location = await Geolocation.GetLastKnownLocationAsync();

                if (location == null)
                {
                    location = await Geolocation.GetLocationAsync(new GeolocationRequest
                    {
                        DesiredAccuracy = GeolocationAccuracy.Medium,
                        Timeout = TimeSpan.FromSeconds(30)
                    });
                }

                if (location != null)
                {
                    // The numbers follow the current culture's format, and the third field is
                    // always 0. For example, latitude 9.5 and longitude -84.25 give "LAT:
                    // 9.5|LONGI: -84.25|g: 0" under a culture that uses a dot as the decimal
                    // separator.
                    Detalle.GPS = string.Format("LAT: {0}|LONGI: {1}|g: {2}", location.Latitude, location.Longitude, 0);
                }
                else
                {
                    Detalle.GPS = "no GPS";
                }

            }
            catch (Exception)
            {
            }

            // The loop below copies Detalle.ID into each entry after this call, so the header is
            // saved first.
            await App.Database.Save_Descargas_Async(Detalle);

            // A failure while saving an entry skips the remaining entries and is shown; the header
            // stays stored without them and nothing is sent.
            try
            {
                foreach (Cls_Descargas_Graneleras_VRS_Facturacion_Detalles deta in ItemsDetalles)
                {

                    deta.ID_Encabezado = Detalle.ID;
                    await App.Database.SaveDetallesDescargasAsync(deta);
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", "Error al guardar los detalles: " + ex.Message, "OK");
                return;
            }

            if (await DB_SQL.Escribe_DESCARGA(mensaje))
            {

            }
            else
            {
                // A failed send only shows a toast for 10 seconds. The success alert and the
                // navigation still follow, and the records already saved locally stay stored.
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);
            }

            await DisplayAlert("Alert", "El registro se guardo correctamente", "OK");

            // Replacing MainPage discards this page together with ItemsDetalles.
            Application.Current.MainPage = new AppShell();

            return;

        }

        private void BTNBuscaUnidad(System.Object sender, System.EventArgs e)
        {

        }

        protected override async void OnAppearing()
        {
            // This runs on every appearance, so the picker's items are reloaded each time the page
            // is shown.
            ComboFlota.ItemsSource = await App.Database.GetFLOTASListaCompletaAsync();
        }
        private async void GuardaDetalles(System.Object sender, System.EventArgs e)
        {
            // List raises no change notifications, so the source is cleared first to make the
            // final reassignment of the same list redraw the view.
            lsvDetalle.ItemsSource = null;
            Cls_Descargas_Graneleras_VRS_Facturacion_Detalles deta = new Cls_Descargas_Graneleras_VRS_Facturacion_Detalles();
            deta.Fecha = App.Database.GetAdjustedDateTime();
            // The picker's date at midnight plus the chosen time of day gives the full unloading
            // timestamp.
            deta.FechaHoraDescarga = dateFecha2.Date + HORA2.Time;
            // An empty box is stored as 0 litres. Other text that is not a number is refused with
            // an alert, and the list is shown again as it was.
            if (TxtLitros.Text == "")
            {
                deta.CantidadLitros = 0;
            }
            else
            {
                // TryParse follows the device culture, so text such as "1,5" may be read
                // differently on different devices.
                if (!float.TryParse(TxtLitros.Text, out float litros))
                {
                    lsvDetalle.ItemsSource = ItemsDetalles;
                    await DisplayAlert("Alert", "Debe ingresar la cantidad de litros.", "OK");
                    return;
                }
                deta.CantidadLitros = litros;
            }

            deta.Observaciones = TxtObservaciones.Text;
            deta.UsuarioIntGrado = App.UsuarioActualApp.IDUSUARIOINTEGRADO;

           

            ItemsDetalles.Add(deta);

            lsvDetalle.ItemsSource = ItemsDetalles;
            TxtLitros.Text = "";
            TxtObservaciones.Text = "";
        }
        private void lsvDetalle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

        }

        private async void ItemBorrar(object sender, EventArgs e)
        {
            if (await this.DisplayAlert("Pregunta?", "¿Desea eliminar el registro seleccionado?", "si", "No"))
            {
                // The swiped row's BindingContext is the entry. Remove drops the first matching
                // item, and setting the source to null and back forces the list view to redraw.
                var obj = ((SwipeItem)sender).BindingContext as Cls_Descargas_Graneleras_VRS_Facturacion_Detalles;
                ItemsDetalles.Remove(obj);
                lsvDetalle.ItemsSource = null;
                lsvDetalle.ItemsSource = ItemsDetalles;
            }
        }
    }
}
