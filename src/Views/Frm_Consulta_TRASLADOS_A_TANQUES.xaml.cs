/*
 * Lists tank transfers for a chosen date and sends them over the network. On appearing, the page
 * loads the transfers for the database's adjusted current time and sets the date picker to that
 * time. The query button reloads the list for the picked date. The send button disables the page
 * while `mensaje` is written remotely, then refreshes the list.
 */
using DevExpress.XamarinForms.Editors;
using System;
using TellaVik.Clases;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_Consulta_TRASLADOS_A_TANQUES : ContentPage
    {
        public Frm_Consulta_TRASLADOS_A_TANQUES()
        {
            InitializeComponent();
        }

        private async void BtnConsultar(object sender, EventArgs e)
        {
            // The picker's date is nullable, and `Value` needs a date. OnAppearing sets one before
            // the user can query.
            DateTime inicio = FechaIngreso.Date.Value;
            lsvDetalle.ItemsSource = await App.Database.DevuelveUltimoTraslado_A_Tanque(inicio);
        }

        private async void btnEnviar(object sender, EventArgs e)
        {
            cargando.IsVisible = true;
            // Disabling the whole page blocks repeated sends while the write is pending.
            IsEnabled = false;
            var envia = await DB_SQL.Escribe_Traslado_A_Tanques(mensaje);
           
            if (envia == false)
            {
                cargando.IsVisible = false;
                // A false result means the write failed. The toast stays for 10000 ms, that is, 10
                // seconds.
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);
                IsEnabled = true;
            }

            else
            {
                cargando.IsVisible = false;
                
                // After a successful send, the list shows the current adjusted date rather than
                // the date in the picker.
                lsvDetalle.ItemsSource = await App.Database.DevuelveUltimoTraslado_A_Tanque(App.Database.GetAdjustedDateTime());

         
                IsEnabled = true;
            }
        }

        protected override async void OnAppearing()
        {

            lsvDetalle.ItemsSource = await App.Database.DevuelveUltimoTraslado_A_Tanque (App.Database.GetAdjustedDateTime());

            // The picker starts on the same date as the list that was just loaded.
            FechaIngreso.Date = App.Database.GetAdjustedDateTime();
            base.OnAppearing();
        }

        private void lsvDetalle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

        }
    }
}
