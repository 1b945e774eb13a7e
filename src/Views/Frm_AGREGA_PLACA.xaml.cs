using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Extensions;
using TellaVik.Views;
using TellaVik.Clases;

namespace TellaVik.Views
{
    //Esta pantalla se utiliza para Agregar Flotas a un usuario
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_AGREGA_PLACA : ContentPage
    {
        //Se Carga la pagina dond se busca un número de placa
        public Frm_AGREGA_PLACA()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
        //Cuando se agrega una flota
        private async void OnSaveButtonClicked(object sender, EventArgs e)
        {
            //Se valida si la placa existe
            var cedula = App.UsuarioActualApp.CEDULA;
            var placa = TxtBuscarFlota.Text;

            // Checked first so that neither the plate lookup nor the assignment is attempted
            // offline. The toast stays for 10000 ms.
            if (Xamarin.Essentials.Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet)
            {
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);
                return;
            }
            // No returned fleets for the plate means it is rejected, and nothing is assigned or
            // written locally.
            if (DB_SQL.ObtenerFlotas(placa).ToList().Count == 0)
            {
                //Si la placa es invalida
                await DisplayAlert("Alert", "Número de placa invalida", "OK");
                return;
            }
            // The plate is linked on the server before the fleets are saved on the device.
            DB_SQL.AsignaFlota(cedula, placa); //Se asocia la flota a los usuarios
            await DisplayAlert("Alert", "La flota fue asignada correctamente.", "OK");
            TxtBuscarFlota.Text = "";

            // Passes the hidden "mensaje" entry along with the user's cedula for the local save.
            // The page closes only after this completes.
            await DB_SQL.EscribeFlotasLite(mensaje, cedula);  //Se Agregan las flotas en el dispositivo
            await Navigation.PopAsync();
        }
        //Se sale de la escena
        private async void OnDeleteButtonClicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
    }
}
