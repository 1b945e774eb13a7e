/*
 * Records a bulk-cargo entry from a form. Each time the page appears it fills the fleet and type
 * pickers from the local database and presets date and time from the database's adjusted clock.
 * The save handler checks the fields in order, and the first missing or invalid one shows an alert
 * and stops the save. It then attaches a GPS string, saves locally, tries a remote write and
 * replaces the main page with a new shell.
 */
using System;
using TellaVik.Clases;
using TellaVik.Controls;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_Cargas_Graneleras_VRS_Facturacion : ContentPage
    {
               
        
        public Frm_Cargas_Graneleras_VRS_Facturacion()
        {
            InitializeComponent();
        }
        private async void BTNGUARDA(object sender, EventArgs e)
        {
            Cls_Cargas_Graneleras_VRS_Facturacion Detalle = new Cls_Cargas_Graneleras_VRS_Facturacion();
            Detalle.UsuarioIntGrado = App.UsuarioActualApp.IDUSUARIOINTEGRADO;
            // The picker's date is at midnight, so adding a 14:30 time span gives that same day at
            // 14:30.
            Detalle.FechaHora = dateFecha2.Date + HORA2.Time;
            Detalle.Procesado = false;

            // Nothing selected gives null, which gets the alert below.
            Cls_FLOTA_TODAS flota = (Cls_FLOTA_TODAS)ComboFlota.SelectedItem;

            if (flota != null)
            {
                Detalle.Nplaca = flota.PLACA;
                Detalle.CodigoPlaca = flota.CODIGO;
            }
            else
            {
                await DisplayAlert("Alert", "Seleccionar Flota", "OK");
                return;
            }

            CLS_Tipo_CargaGranelera tipo = (CLS_Tipo_CargaGranelera)ComboTipo.SelectedItem;

            if (tipo != null)
            {
                Detalle.Tipo = tipo.NOMBRE;
            }
            else
            {
                await DisplayAlert("Alert", "Seleccionar Tipo", "OK");
                return;
            }
            // The number is read in the current culture; empty text, or text that is not a number
            // there, gets the alert.
            if (!float.TryParse(PorcentajeEntrada.Text, out float entrada)) { await DisplayAlert("Alert", "Ingresar porcentaje entrada.", "OK"); return;}
            Detalle.PorcentajeEntrada = entrada;

            // Parsed with the same culture rule as above, and stored as a float.
            if (!float.TryParse(MariaEntrada.Text, out float maria)) { await DisplayAlert("Alert", "Ingresar Consecutivo María Ingreso.", "OK"); return; }
            Detalle.ConsecutivoMariaEntrada = maria;

            Detalle.Observaciones = TxtObservaciones.Text;
            Detalle.PersonaCargo = TxtNombre.Text;
        
           

       
          
            try
            {

                // The cached fix is tried first; only when there is none does it ask for a new
                // high-accuracy fix, waiting up to 30 seconds.
                Location location1 = await Geolocation.GetLastKnownLocationAsync();

                if (location1 == null)
                {
                    location1 = await Geolocation.GetLocationAsync(new GeolocationRequest
                    {
                        DesiredAccuracy = GeolocationAccuracy.High,
                        Timeout = TimeSpan.FromSeconds(30)
                    });
                }

                // Without a fix, the record gets the marker text "no GPS".
                if (location1 == null)
                {
                    Detalle.GPS = "no GPS";

                }
                else
                {
                    // For example, latitude 1.5 and longitude -2.25 give "LAT: 1.5|LONGI: -2.25|g:
                    // 0".
                    Detalle.GPS = string.Format("LAT: {0}|LONGI: {1}|g: {2}", location1.Latitude, location1.Longitude, "0");
                }


            }
            catch (Exception ex)
            {

            }

            // An exception during the location lookup is caught and ignored, so GPS stays unset
            // and the save still runs. The local save comes before the remote write, so the record
            // is stored even when the remote write fails.
            await App.Database.Save_Cargas_Async(Detalle);
            bool isInserted = await DB_SQL.Escribe_Cargas_SQL(mensaje);

            // A failed remote write only adds a ten-second toast, and the success alert still
            // follows.
            if (isInserted == false)
            {
                
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);
            }
            await DisplayAlert("Alert", "El registro se guardo correctamente", "OK");
            
            // A new shell becomes the main page, so the app leaves this form for a fresh
            // navigation stack.
            App.Current.MainPage = new AppShell();




        }
        /// <summary>
        /// This runs on every appearance, so the lists reload and the date and time reset each
        /// time.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            ComboFlota.ItemsSource = await App.Database.GetFLOTASListaCompletaAsync();
            ComboTipo.ItemsSource = await App.Database.GetListaTipo_Entrada_CargaGraneleraAsync();
            dateFecha2.Date = App.Database.GetAdjustedDateTime();
            HORA2.Time = App.Database.GetAdjustedDateTime().TimeOfDay;
            
            
            

        }
        
    } 
}
