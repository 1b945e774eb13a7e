/*
 * Records a fuel supply for a fleet unit. The appearing handler fills the fleet, fuel type and
 * supplier pickers from App.Database and presets the date, time and dispenser name. The save
 * handler checks the inputs one by one, reads the device location, stores the record locally, then
 * attempts the remote SQL write. Finally it replaces the app's main page.
 */
using System;
using TellaVik.Clases;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_Suministro_Combustible_Unidades : ContentPage
    {
        public Frm_Suministro_Combustible_Unidades()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Runs on every appearance, not just once, so the picker lists are reloaded and the date,
        /// time and dispenser fields are reset each time the page is shown.
        /// </summary>
        protected override async void OnAppearing()
        {

            ComboFlota.ItemsSource = await App.Database.GetFLOTASListaCompletaAsync();

            ComboTipoCombustible.ItemsSource = await App.Database.GetListaTipoCombustiblesAsync();

            ComboProveedor.ItemsSource = await App.Database.GetListaProveedoresAsync();
            // Date and time both come from the same adjusted timestamp; only the date part of
            // dateFecha2 and the time part of HORA2 are read back when saving.
            dateFecha2.Date = App.Database.GetAdjustedDateTime();
            HORA2.Time = App.Database.GetAdjustedDateTime();
            TxtDispensador.Text = App.UsuarioActualApp.nombre;

        }
        /// <summary>
        /// The page is disabled first so repeated taps cannot start a second save. Each failed
        /// check shows an alert, re-enables the page and returns, so nothing is stored until every
        /// check passes. Checks run in this order: dispenser, driver, route, fleet, supplier,
        /// liters, fuel type, kilometers, Maria.
        /// </summary>
        private async void BTNGUARDA(object sender, EventArgs e)
        {
            this.IsEnabled = false;
            Cls_Suministro_Combustible_Unidades Detalle = new Cls_Suministro_Combustible_Unidades();
            Detalle.Fecha = dateFecha2.Date.Value;
            Detalle.UsuarioIntGrado = App.UsuarioActualApp.IDUSUARIOINTEGRADO;
            // Builds a text timestamp, e.g. date part 2023-05-01 and time 14:05:09 give
            // "2023-05-01 14:05:09"; HH makes it 24-hour.
            Detalle.FechaHora = dateFecha2.Date.Value.ToString("yyyy-MM-dd") + " " + HORA2.Time.Value.ToString("HH:mm:ss");
            if (TxtDispensador.Text == "")
            {
                await DisplayAlert("Alert", "Debe ingresar al Dispensador.", "OK");
                this.IsEnabled = true;
                return;
            }
            else
            {
                Detalle.Dispensador = TxtDispensador.Text;
            }
            // Only an exactly empty string is rejected here; the same test is used for dispenser
            // and route.
            if (TxtChofer.Text == "")
            {
                await DisplayAlert("Alert", "Debe ingresar al Chofer.", "OK");
                this.IsEnabled = true;
                return;
            }
            else
            {
                Detalle.Chofer = TxtChofer.Text;
            }
            if (TxtRuta.Text == "")
            {
                await DisplayAlert("Alert", "Debe ingresar la Ruta.", "OK");
                this.IsEnabled = true;
                return;
            }
            else
            {
                Detalle.Ruta = TxtRuta.Text;
            }
            Detalle.Observaciones = TxtObservaciones.Text;
            Detalle.Procesado = false;

            // SelectedItem is cast directly, so the picker's items must be Cls_FLOTA_TODAS; with
            // nothing selected it is null and the save stops.
            Cls_FLOTA_TODAS flota = (Cls_FLOTA_TODAS)ComboFlota.SelectedItem;
            if (flota != null)
            {
                Detalle.Nplaca = flota.PLACA;
                Detalle.CodigoPlaca = flota.CODIGO;
            }
            else
            {
                await DisplayAlert("Alert", "Seleccionar Flota", "OK");
                this.IsEnabled = true;
                return;
            }
            Cls_Proveedores proveedor = (Cls_Proveedores)ComboProveedor.SelectedItem;
            if (proveedor != null)
            {
                Detalle.Proveedor = proveedor.NOMBRE;
            }
            else
            {
                await DisplayAlert("Alert", "Seleccionar Proveedor.", "OK");
                this.IsEnabled = true;
                return;
            }
            // float.TryParse uses the device's current culture, so the accepted decimal separator
            // depends on locale; empty or non-numeric text fails.
            if (!float.TryParse(TxtCantidadLitros.Text, out float cantidadLitros))
            {
                await DisplayAlert("Alert", "Debe ingresar una cantidad valida.", "OK");
                this.IsEnabled = true;
                return;
            }
            else
            {
                Detalle.CantidadLitros = cantidadLitros;
            }

            Cls_Tipo_Combustible tipoCOMBUSTIBLE = (Cls_Tipo_Combustible)ComboTipoCombustible.SelectedItem;
            if (tipoCOMBUSTIBLE != null)
            {
                Detalle.TipoCombustible = tipoCOMBUSTIBLE.NOMBRE;
            }
            else
            {
                await DisplayAlert("Alert", "Seleccionar Tipo Combustible.", "OK");
                this.IsEnabled = true;
                return;
            }
            if (!float.TryParse(TxtKilometraje.Text, out float kilometraje))
            {
                await DisplayAlert("Alert", "Debe ingresar el kilometraje.", "OK");
                this.IsEnabled = true;
                return;
            }
            else
            {
                Detalle.Kilometraje = kilometraje;
            }
            // The Maria consecutive is parsed and stored as a float like the other numeric fields.
            if (!float.TryParse(TxtMaria.Text, out float maria))
            {
                await DisplayAlert("Alert", "Debe ingresar el consecutivo de la Maria.", "OK");
                this.IsEnabled = true;
                return;
            }
            else
            {
                Detalle.Maria = maria;
            }
            string Ubicacion_GPS;
            // If any geolocation call throws, the empty catch leaves Detalle.GPS unset and the
            // save still continues.
            try
            {
                // A cached location is used when available; only if none exists is a fresh
                // high-accuracy fix requested, waiting up to 30 seconds.
                var location = await Xamarin.Essentials.Geolocation.GetLastKnownLocationAsync();

                if (location == null)
                {
                    location = await Xamarin.Essentials.Geolocation.GetLocationAsync(new Xamarin.Essentials.GeolocationRequest()
                    {
                        DesiredAccuracy = Xamarin.Essentials.GeolocationAccuracy.High,
                        Timeout = TimeSpan.FromSeconds(30),
                    });
                }

                if (location == null)
                {
                    Ubicacion_GPS = "no GPS";
                    Detalle.GPS = Ubicacion_GPS;
                }
                else
                {
                    // E.g. latitude 9.5 and longitude -84.1 give "LAT: 9.5|LONGI: -84.1|g: 0".
                    Ubicacion_GPS = ($"LAT: {location.Latitude}|LONGI: {location.Longitude}" +
                            $"|g: 0");
                    Detalle.GPS = Ubicacion_GPS;
                }
            }
            catch (Exception)
            {
            }
            // The local save is awaited before the remote attempt, so the record is kept on the
            // device even if the remote write fails.
            await App.Database.Save_Suministro_Combustible(Detalle);
            // A false result only shows a 10-second toast; the flow still reaches the success
            // alert.
            if (await DB_SQL.Escribe_Suministro_Combustible_SQL(mensaje) == false)
            {
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);
            }
            await DisplayAlert("Alert", "El registro se guardo correctamente", "OK");
            this.IsEnabled = true;
            // Assigning a new AppShell as MainPage replaces the whole navigation stack, leaving
            // this page.
            Application.Current.MainPage = new AppShell();
        }

    }
}
