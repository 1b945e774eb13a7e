/*
 * Builds a client-visit record from the page's entries, checkboxes and pickers when the save
 * button's handler runs, refusing to continue with an alert whenever a required value is missing
 * or the tank count does not parse. It then attaches the device location as text, stores the
 * record through App.Database, and tries a separate write through DB_SQL. After that it replaces
 * the app's main page with a new AppShell, whatever the outcome of that write.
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
    public partial class Frm_Visita_Asesoras : ContentPage
    {
        public Frm_Visita_Asesoras()
        {
            InitializeComponent();
        }


        private async void BTNGUARDA(object sender, EventArgs e)
        {
            // Disabling the page blocks repeated taps while the awaited steps run, so every early
            // return below re-enables it before leaving.
            IsEnabled = false;
            Cls_Visita_Asesoras Detalle = new Cls_Visita_Asesoras();
            Detalle.UsuarioIntGrado = App.UsuarioActualApp.IDUSUARIOINTEGRADO;
            // Required fields must hold text: an entry never typed in (null) or typed in and then
            // cleared ("") is refused.
            if (string.IsNullOrEmpty(TxtNombre.Text))
            {
                await this.DisplayAlert("Error", "Ingresar nombre del cliente.", "OK");
                IsEnabled = true;
                return;
            }
            Detalle.NombreCliente=TxtNombre.Text;
            if (string.IsNullOrEmpty(TxtContacto.Text))
            {
                await this.DisplayAlert("Error", "Ingresar contacto.", "OK");
                IsEnabled = true;
                return;
            }
            Detalle.Contacto=TxtContacto.Text;
            if (string.IsNullOrEmpty(TxtDireccion.Text))
            {
                await this.DisplayAlert("Error", "Ingresar dirección.", "OK");
                IsEnabled = true;
                return;
            }
            Detalle.Direccion=TxtDireccion.Text;
            if (string.IsNullOrEmpty(TxtTelefono.Text))
            {
                await this.DisplayAlert("Error", "Ingresar número telefónico.", "OK");
                IsEnabled = true;
                return;
            }
            Detalle.Telefono=TxtTelefono.Text;
            if (string.IsNullOrEmpty(TxtCorreo.Text))
            {
                await this.DisplayAlert("Error", "Ingresar correo electrónico .", "OK");
                IsEnabled = true;
                return;
            }
            Detalle.Email=TxtCorreo.Text;

            // Fields from here down to the tank count are optional and copied as they stand, null
            // included.
            Detalle.ConsumoBTU=TxtConsumoBTU.Text;


            Detalle.Fecha=App.Database.GetAdjustedDateTime();

            Detalle.TipoEquipos=TxtTipoEquipos.Text;
            Detalle.TipoNegocio=TxtTipoNegocio.Text;
            // Blank or whitespace-only text counts as zero tanks; "12" gives 12, while "abc" or
            // "3000000000" fails TryParse and stops the save.
            if (string.IsNullOrWhiteSpace(TxtCantidadTanque.Text))
            {
                Detalle.CantidadTanques=0;
            }
            else
            {
                // Non-digit or out-of-range text is refused with an alert.
                if (!Int32.TryParse(TxtCantidadTanque.Text, out int cantidad))
                {
                    await this.DisplayAlert("Error", "Ingresar cantidad de tanques.", "OK");
                    IsEnabled = true;
                    return;
                }
                Detalle.CantidadTanques = cantidad;
            }
            // Priority is required, whereas competition below is optional and stored as null when
            // nothing is picked.
            if (Prioridad.SelectedValue == null)
            {
                await this.DisplayAlert("Error", "Prioridad.", "OK");
                IsEnabled = true;
                return;
            }
            Detalle.Prioridad=Prioridad.SelectedValue.ToString();
            Detalle.Patente=ChePatente.IsChecked;
            Detalle.Funcionamiento=CheFuncionamiento.IsChecked;
            if (ComboCompetencia.SelectedValue == null)
            {
                Detalle.Competencia=null;
            }
            else
            {
                Detalle.Competencia = ComboCompetencia.SelectedValue.ToString();
            }
            Detalle.Observaciones=TxtObservaciones.Text;
            try
            {
                String GPS_Text;
                // The cached last-known fix is tried first because it returns quickly; only when
                // there is none is a fresh best-accuracy fix requested, waiting up to 30 seconds.
                var location = await Geolocation.GetLastKnownLocationAsync();
                if (location == null)
                {
                    location = await Geolocation.GetLocationAsync(new GeolocationRequest
                    {
                        DesiredAccuracy = GeolocationAccuracy.Best,
                        Timeout = TimeSpan.FromSeconds(30)
                    });
                }
                if (location == null)
                {
                    GPS_Text = "no GPS";
                    Detalle.GPS = GPS_Text;
                }
                else
                {

                    // Produces text such as "LAT: 19.43|LONGI: -99.13|g: 0", with the third part
                    // fixed at zero.
                    GPS_Text = "" + "LAT: " + location.Latitude + "|" +
                    "LONGI: " + location.Longitude + "|" +
                         "g: " + 0;
                    Detalle.GPS=GPS_Text;
                }
            }
            catch(Exception)
            {

            }
            // The local save comes before the remote write, so the record is kept on the device
            // even when that write reports failure.
            await App.Database.Save_VISITAS_ASESORAS_Async(Detalle);
            await this.DisplayAlert("Alert", "El registro se guardo correctamente", "OK");

            // A false result only shows a toast lasting 10000 milliseconds; the record is not
            // removed and navigation still follows.
            if (!await DB_SQL.Escribe_Visita_Asesora_SQL(this.mensaje))
            {
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);
            }
            IsEnabled = false;

            // Replacing MainPage with a fresh AppShell discards this form and its entered values.
            App.Current.MainPage = new AppShell();

        }
    }
}
