/*
 * Lets a user pick a fleet vehicle, record its starting odometer reading and see the latest start
 * record for the current adjusted date. The local database fills the fleet picker and the list;
 * GoToNextPage saves a record locally first and then writes it remotely, warning by toast if that
 * write returns false. BtnBuscaFlota assigns a searched plate to the current user remotely, then
 * reloads the picker.
 */
using System;
using System.Linq;
using TellaVik.Clases;
using TellaVik.Controls;
using TellaVik.ViewModels;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class frm_Info_Inicial : ContentPage
    {
        public frm_Info_Inicial()
        {
            InitializeComponent();
        }
        private async void NPLACA(object sender, EventArgs e)
        {
            Frm_AGREGA_PLACA page = new Frm_AGREGA_PLACA();
            // The navigation task is discarded, so this handler returns without waiting for the
            // page push.
            _ = Navigation.PushAsync(page);
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Both sources are reloaded on every appearance, so data changed on pushed pages shows
            // on return.
            ComboFlota.ItemsSource = await App.Database.GetFLOTASAsync();
            lsvDetalle.ItemsSource = await App.Database.DevuelveUltimoInfoInicial(App.Database.GetAdjustedDateTime(), "TellaVik");

        }
        protected async void GoToNextPage(object sender, EventArgs e)
        {

            Cls_Info_Inicial info = new Cls_Info_Inicial();
            try
            {
                Cls_FLOTA flota = (Cls_FLOTA)ComboFlota.SelectedItem;
                // SelectedItem is null until a fleet is chosen; the method stops here before any
                // value is read or saved.
                if (flota != null) { info.Nplaca = flota.PLACA; info.CodigoPlaca = flota.CODIGO; }
                else
                {
                    await DisplayAlert("Alert", "Seleccionar Flota", "OK");
                    return;
                }

                info.TIPO = "TellaVik";
                // The record starts as not synchronized and stays stored locally even if the
                // remote write below fails.
                info.SINCRONIZADO = false;
                // decimal.Parse throws on empty or non-numeric text; the catch then shows the
                // alert and nothing is saved, since saving comes later.
                info.KMInicial = decimal.Parse(txtKMI.Text);
                info.Date = App.Database.GetAdjustedDateTime();
                info.Ruta = App.UsuarioActualApp.RUTA;
                info.UsuarioIntGrado = App.UsuarioActualApp.IDUSUARIOINTEGRADO;
                info.Version = VersionTracking.CurrentVersion;
                await App.Database.Save_INFO_INICIAL_Async(info);
                if (await DB_SQL.Escribe_Info_Inicial_SQL(mensaje) == false) { await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000); }

            }
            catch { await DisplayAlert("Alert", "Verificar que la información este completa", "OK"); }

            // Runs after success or after the catch, but not after the early return for a missing
            // fleet.
            lsvDetalle.ItemsSource = await App.Database.DevuelveUltimoInfoInicial(App.Database.GetAdjustedDateTime(), "TellaVik");

        }

        private void Nayudante(object sender, EventArgs e)
        {

        }

        private void lsvDetalle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

        }

        private async void BtnVerificacionVehicular(object sender, EventArgs e)
        {
            string PLACA;
            int CODIGO;
            Cls_FLOTA flota = (Cls_FLOTA)ComboFlota.SelectedItem;
            if (flota != null)
            {
                PLACA = flota.PLACA;
                CODIGO = flota.CODIGO;
            }
            else
            {
                await DisplayAlert("Alert", "Seleccionar Flota", "OK");
                return;
            }
            await Navigation.PushAsync(new Frm_Verificacion_Instalacion_Vehicular(PLACA, CODIGO));
        }

        private async void BtnBuscaFlota(object sender, EventArgs e)
        {
            string varCedula = App.UsuarioActualApp.CEDULA;
            string varNplaca = TxtBuscarFlota.Text;
            // Only this handler checks connectivity before calling the remote store.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) { await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000); return; }
            // No matching plate means an invalid entry, so nothing is assigned.
            if (DB_SQL.ObtenerFlotas(varNplaca).Count() == 0) { await DisplayAlert("Alert", "Número de placa invalida", "OK"); return; }
            DB_SQL.AsignaFlota(varCedula, varNplaca);
            await DisplayAlert("Alert", "La flota fue asignada correctamente.", "OK");
            TxtBuscarFlota.Text = "";
            // Called before the picker reload so the reload can include the newly assigned fleet.
            await DB_SQL.EscribeFlotasLite(mensaje, varCedula);
            ComboFlota.ItemsSource = await App.Database.GetFLOTASAsync();
        }
    }
}
