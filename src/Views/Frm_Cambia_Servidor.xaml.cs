/*
 * Lets the user choose which server the app uses and set a count of hours, storing each choice
 * through App.Database. Each save handler clears the matching stored records before writing the
 * new one, shows an alert, then ends the process once the alert is dismissed. The hours entry is
 * only shown while its checkbox is checked.
 */
using System;
using System.Data.SqlClient;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using System.Net.NetworkInformation;

using Xamarin.Essentials;
using TellaVik.Clases;
using Plugin.DeviceInfo;
using Xamarin.CommunityToolkit.Extensions;
using System.Diagnostics;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_Cambia_Servidor : ContentPage
    {
        public Frm_Cambia_Servidor()
        {
            InitializeComponent();
        }

        private async void OnSaveButtonClicked(object sender, EventArgs e)
        {
            // An empty or whitespace-only address is rejected before anything stored is touched.
            if (string.IsNullOrWhiteSpace(txtServidor.Text))
            {
                await DisplayAlert("Alert", "Debe ingresar la IP del servidor secundario.", "OK");
                return;
            }
            Cls_Conexion Detalle = new Cls_Conexion();
            Detalle.SERVIDOR = txtServidor.Text;
            // Clearing first means the entered address replaces any stored servers instead of
            // being added beside them.
            await App.Database.DeleteTodasServidoresAsync();
            await App.Database.SaveServidoresAsync(Detalle);
            await DisplayAlert("Alert", "Favor cerrar la aplicación para terminar con la configuración del nuevo servidor.", "OK");
            Process.GetCurrentProcess().Kill();
        }

        private async void BtnServerPrincipal(object sender, EventArgs e)
        {
            // Only clears the stored servers and saves none, which the alert ties to the main
            // server.
            await App.Database.DeleteTodasServidoresAsync();
            await DisplayAlert("Alert", "Favor cerrar la aplicación para terminar con la configuración del servidor principal.", "OK");
            Process.GetCurrentProcess().Kill();
        }

        private async void BtnServerICE(object sender, EventArgs e)
        {
            Cls_Conexion Detalle = new Cls_Conexion();
            // Same steps as the save handler, but with a fixed address in place of the typed one.
            Detalle.SERVIDOR = "203.0.113.107";
            await App.Database.DeleteTodasServidoresAsync();
            await App.Database.SaveServidoresAsync(Detalle);
            await DisplayAlert("Alert", "Favor cerrar la aplicación para terminar con la configuración del nuevo servidor.", "OK");
            Process.GetCurrentProcess().Kill();
        }

        private void MuestaCambioHora(object sender, CheckedChangedEventArgs e)
        {
            if (CheHoras.IsChecked)
            {
                MuestraMenuHoras.IsVisible = true;
            }
            else
            {
                MuestraMenuHoras.IsVisible = false;
            }
            
        }

        private async void BtnGuadarCambioHoras(object sender, EventArgs e)
        {
            Cls_Actualiza_Hora Detalle = new Cls_Actualiza_Hora();
            try
            {
                // int.Parse throws on null, empty, non-numeric or out-of-range text; any such case
                // shows the alert and leaves the stored hours unchanged. Signed values such as
                // "-3" parse and are saved.
                Detalle.CantidadHoras = int.Parse(txtCantidadHoras.Text);
            }
            catch (Exception)
            {
                await DisplayAlert("Alert", "Valor invalido.", "OK");
                return;
            }

            await App.Database.DeleteTodasHorasAsync();
            await App.Database.SaveCantidadHorasAsync(Detalle);
            await DisplayAlert("Alert", "El registro se actualizo correctamente, La aplicación se cerrará para terminar con la configuración.", "OK");
            Process.GetCurrentProcess().Kill();

        }
    }
}
