/*
 * Records a bulk tanker load against its invoice: the page fills three pickers from the local
 * database, checks the entered fields in a fixed order, and builds two records from them. The
 * first check that fails shows an alert and stops the save. When all checks pass, a transfer
 * record and a load record are each stored in the local SQLite database and then pushed to the
 * server. Changing the destination or the percentage entries recalculates the litres box from the
 * destination's capacity.
 */
using DevExpress.XamarinForms.Editors;
using SQLite;
using System;
using TellaVik.Clases;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Extensions;



namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_Cargas_Graneleras_VRS_Facturacion_Salida : ContentPage
    {
        public Frm_Cargas_Graneleras_VRS_Facturacion_Salida()
        {
            InitializeComponent();       
        }


        /// <summary>
        /// Runs every time the page is shown, so the pickers are reloaded, date and time reset to
        /// the adjusted clock, and TxtBodega cleared on each return to the page.
        /// </summary>
        protected override async void OnAppearing()
        {

            // The item types loaded here must match the casts in BTNGUARDA: Cls_lista_Bodegas for
            // origin, Cls_lista_Bodegas_Flotas for destination.
            ComboCisternaOrigen.ItemsSource = await App.Database.GetBodegasCisternasGraneleraAsync();
            ComboCisternaDestino.ItemsSource = await App.Database.GetBodegaFlotasAsync();
            ComboTipo.ItemsSource = await App.Database.GetListaTipo_Salida_CargaGraneleraAsync();

            dateFecha2.Date = App.Database.GetAdjustedDateTime();
            HORA2.Time = App.Database.GetAdjustedDateTime();

            TxtBodega.Text = null;


        }

        private async void BTNGUARDA(object sender, EventArgs e)
        {
            // Disables the whole page while saving; every early return below re-enables it before
            // leaving.
            IsEnabled = false;

            Cls_TRASLADOS_A_TANQUES Detalle = new Cls_TRASLADOS_A_TANQUES();

            Detalle.UsuarioIntGrado = App.UsuarioActualApp.IDUSUARIOINTEGRADO;
            Detalle.IdDispositivo = Plugin.DeviceInfo.CrossDeviceInfo.Current.Id;

            if (string.IsNullOrEmpty(TxtEncargado.Text))
            {
                await DisplayAlert("Alert", "Debe ingresar al Encargado.", "OK");
                IsEnabled = true;
                return;
            }
            Detalle.Encargado = TxtEncargado.Text;

            var fe = dateFecha2.Date.Value;
            var hr = HORA2.Time.Value;
            // Builds a text timestamp in yyyy-MM-dd HH:mm:ss form, with the date from the date
            // picker and a 24-hour time from the time picker.
            var fecha_hora = fe.ToString("yyyy-MM-dd") + " " + hr.ToString("HH:mm:ss");
            Detalle.HoraFecha = fecha_hora;
            Detalle.Fecha = dateFecha2.Date.Value;
            Detalle.Procesado = false;

            // Checks run in this order: encargado, destination, type, origin, litres, the three
            // percentages, then the María consecutive.
            Cls_lista_Bodegas_Flotas Bodega_Cisterna_Destino = (Cls_lista_Bodegas_Flotas)ComboCisternaDestino.SelectedItem;
            if (Bodega_Cisterna_Destino != null)
            {
                Detalle.NombreDestino = Bodega_Cisterna_Destino.Nombre;
                Detalle.CodigoDestino = Bodega_Cisterna_Destino.CodigoCisterna;
                Detalle.PLACA = Bodega_Cisterna_Destino.PLACA;
                Detalle.CodigoFlota = Bodega_Cisterna_Destino.CodigoFlota;
            }
            else
            {
                await DisplayAlert("Alert", "Seleccionar Bodega de origen", "OK");
                IsEnabled = true;
                return;

            }

            CLS_Tipo_CargaGranelera Tipo_Bodega = (CLS_Tipo_CargaGranelera)ComboTipo.SelectedItem;
            if (Tipo_Bodega != null)
            {
                Detalle.Tipo = Tipo_Bodega.NOMBRE;
            }
            else
            {
                await DisplayAlert("Alert", "Seleccionar Tipo", "OK");
                IsEnabled = true;
                return;

            }
            Cls_lista_Bodegas Bodega_Cisterna_Origen = (Cls_lista_Bodegas)ComboCisternaOrigen.SelectedItem;
            if (Bodega_Cisterna_Origen != null)
            {
                Detalle.NombreOrigen = Bodega_Cisterna_Origen.Nombre;
                Detalle.CodigoOrigen = Bodega_Cisterna_Origen.CodigoCisterna;
            }
            else
            {
                await DisplayAlert("Alert", "Seleccionar Bodega destino", "OK");
                IsEnabled = true;

                return;

            }

            Detalle.NumeroFacturaCompra = TxtNumeroFactura.Text;

            if (!float.TryParse(TxtLitros.Text, out float litros))
            {
                await DisplayAlert("Alert", "Debe ingresar la cantidad de litros.", "OK");
                IsEnabled = true;
                return;
            }
            // Read in the current culture; text it cannot read gets the same alert as an empty box.
            Detalle.Cantidad_Litros = litros;

            // A percentage box that is empty or holds text the current culture cannot read gets
            // the same alert.
            if (!float.TryParse(TxtPorcentajeOrigen.Text, out float origen))
            {
                await DisplayAlert("Alert", "Debe ingresar el % de origen.", "OK");
                IsEnabled = true;
                return;
            }
            Detalle.PorcentajeFinalOrigen = origen;

            if (!float.TryParse(TxtPorcentajeInicial.Text, out float inicial))
            {
                await DisplayAlert("Alert", "Debe ingresar el % inicial destino.", "OK");
                IsEnabled = true;
                return;
            }
            Detalle.PorcentajeInicialDestino = inicial;

            if (!float.TryParse(TxtPorcentajeDestino.Text, out float final))
            {
                await DisplayAlert("Alert", "Debe ingresar el % final destino.", "OK");
                IsEnabled = true;
                return;
            }
            Detalle.PorcentajeFinalDestino = final;

            Detalle.Observaciones = TxtObservaciones.Text;

            //Se crea la variable con la carga esta variable se guarda en la base de datos SQLITE 
            // Luego es enviada al SQL
            Cls_Cargas_Graneleras_VRS_Facturacion DetalleCarga = new Cls_Cargas_Graneleras_VRS_Facturacion();
            DetalleCarga.UsuarioIntGrado = App.UsuarioActualApp.IDUSUARIOINTEGRADO;
            // The date from dateFecha2 with the time of day from HORA2, as in HoraFecha above.
            DetalleCarga.FechaHora = dateFecha2.Date.Value.Date + HORA2.Time.Value.TimeOfDay;
            DetalleCarga.Procesado = false;

            // The destination and type were checked for null above, so these reads follow only a
            // valid selection.
            DetalleCarga.Nplaca = Bodega_Cisterna_Destino.PLACA;
            DetalleCarga.CodigoPlaca = Bodega_Cisterna_Destino.CodigoFlota;
            DetalleCarga.Tipo = Tipo_Bodega.NOMBRE;

            if (TxtPorcentajeInicial.Text == null)
            {
                await DisplayAlert("Alert", "Ingresar porcentaje Inicial.", "OK");
                IsEnabled = true;
                return;
            }
            // Reads the same text that was parsed into inicial above, so it gives the same value.
            DetalleCarga.PorcentajeEntrada = float.Parse(TxtPorcentajeInicial.Text);
            if (TxtPorcentajeDestino.Text == null)
            {
                await DisplayAlert("Alert", "Ingresar porcentaje Final.", "OK");
                IsEnabled = true;
                return;
            }
            DetalleCarga.PorcentajeSalida = float.Parse(TxtPorcentajeDestino.Text);
            if (string.IsNullOrEmpty(MariaEntrada.Text))
            {
                await DisplayAlert("Alert", "Ingresar Consecutivo María Ingreso.", "OK");
                IsEnabled = true;
                return;
            }
            // The consecutive number is stored as a float parsed from MariaEntrada.
            DetalleCarga.ConsecutivoMariaEntrada = float.Parse(MariaEntrada.Text);
            DetalleCarga.Observaciones = TxtObservaciones.Text;
            DetalleCarga.PersonaCargo = TxtEncargado.Text;

            try
            {
                // Uses the cached fix first and asks for a new one only if none is cached, waiting
                // up to 30 seconds at medium accuracy.
                var location = await Geolocation.GetLastKnownLocationAsync();
                if (location == null)
                {
                    location = await Geolocation.GetLocationAsync(new GeolocationRequest
                    {
                        DesiredAccuracy = GeolocationAccuracy.Medium,
                        Timeout = TimeSpan.FromSeconds(30)
                    });
                }
                if (location == null)
                {
                    DetalleCarga.GPS = "no GPS";
                }
                else
                {
                    // Stored as one string such as "LAT: x|LONGI: y|g: 0", where the last field is
                    // always 0.
                    DetalleCarga.GPS = $"LAT: {location.Latitude}|LONGI: { location.Longitude}|g: { "0" }";

                }

            }
            catch (System.Exception ex)
            {

            }
            // An exception from any location call is caught, and the save goes on without
            // assigning GPS.
            await App.Database.Save_Traslado_A_Bodegas_Async(Detalle);

            // If the push to the server fails, a toast shows for 10000 ms and the flow goes on;
            // the record stays in the local database.
            if (!await DB_SQL.Escribe_Traslado_A_Tanques(this.mensaje))
            {
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);
            }

            await App.Database.Save_Cargas_Async(DetalleCarga);

            if (!await DB_SQL.Escribe_Cargas_SQL(this.mensaje))
            {
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);
            }

            await DisplayAlert("Alert", "El registro se guardo correctamente", "OK");
            IsEnabled = true;
            // Replaces the main page with a new shell, which discards the current navigation
            // stack.
            Application.Current.MainPage = new AppShell();

        }
        private void SeleccionaCisterna(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Fills TxtLitros with the litres moved into the destination: the rise from the initial to
        /// the final percentage, taken as a share of the destination's capacity.
        /// </summary>
        public void CargaLitros()
        {
            try
            {
                // If no destination is selected, the method returns and TxtLitros is left as it
                // was.
                double capacidad = 0;
                Cls_lista_Bodegas_Flotas bodega = (Cls_lista_Bodegas_Flotas)ComboCisternaDestino.SelectedItem;
                if (bodega != null)
                {
                    capacidad = bodega.Capacidad;

                    // For example, a final value of 80, an initial value of 30 and a capacity of
                    // 10000 give (80 - 30) / 100 * 10000 = 5000 litres. If either box cannot be
                    // parsed, the exception is caught and TxtLitros is left unchanged.
                    var calLitros = ((double.Parse(TxtPorcentajeDestino.Text) - double.Parse(TxtPorcentajeInicial.Text)) / 100) * capacidad;

                    // Written in the current culture, which is the same culture float.TryParse
                    // uses when BTNGUARDA reads this box back.
                    TxtLitros.Text = calLitros.ToString();
                }
            }
            catch
            {

            }

        }

        /// <summary>
        /// Recalculates litres on each text change of any entry this handler is attached to.
        /// Partial input that cannot be parsed does not change the result.
        /// </summary>
        private void LlenaCantidadListros(object sender, TextChangedEventArgs e)
        {
            CargaLitros();
        }

        /// <summary>
        /// A new destination brings a new capacity, so its type name is shown and litres are
        /// recalculated. Clearing the selection leaves TxtBodega as it was.
        /// </summary>
        private void ComboSelectedIndexChanged(object sender, EventArgs e)
        {

            Cls_lista_Bodegas_Flotas bodega = (Cls_lista_Bodegas_Flotas)ComboCisternaDestino.SelectedItem;
            if (bodega != null)
            {
                TxtBodega.Text = bodega.NombreTipo;
            }

            CargaLitros();
        }

    }
}
