/*
 * Lists, in lsvDetalle, the records App.Database.DevuelveUltimoVisitaAsesoras returns for a date.
 * On appearing it uses App.Database.GetAdjustedDateTime; on a query it uses the FechaIngreso date.
 * Sending passes mensaje to DB_SQL.Escribe_Visita_Asesora_SQL, then reloads the list for the
 * adjusted date.
 */
using DevExpress.XamarinForms.Editors;
using System;
using System.Net.Http;
using TellaVik.Clases;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_Consulta_Visita_Asesoras : ContentPage
    {
        public Frm_Consulta_Visita_Asesoras()
        {
            InitializeComponent();
        }

        async void BtnConsultar(object sender, EventArgs e)
        {
            var dt = FechaIngreso.Date.Value;
            lsvDetalle.ItemsSource = await App.Database.DevuelveUltimoVisitaAsesoras(dt);
        }

        async void btnEnviar(object sender, EventArgs e)
        {
            cargando.IsVisible = true;
            // The whole page stays disabled until the write finishes, which blocks a second send
            // while the first is pending.
            IsEnabled = false;
            // A false result is shown as a connectivity toast, and the list is left unchanged.
            if (await DB_SQL.Escribe_Visita_Asesora_SQL(mensaje) == false)
            {
                cargando.IsVisible = false;
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);
                IsEnabled = true;
                return;
            }
            cargando.IsVisible = false;
            // This reload uses the adjusted current date, not FechaIngreso, so it can differ from
            // the last query.
            lsvDetalle.ItemsSource = await App.Database.DevuelveUltimoVisitaAsesoras(App.Database.GetAdjustedDateTime());
            IsEnabled = true;
        }

        void lsvDetalle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

        }

        protected async override void OnAppearing()
        {
            lsvDetalle.ItemsSource = await App.Database.DevuelveUltimoVisitaAsesoras(App.Database.GetAdjustedDateTime());
            // Setting the picker to the same date makes it match the list loaded just above.
            FechaIngreso.Date = App.Database.GetAdjustedDateTime();
            base.OnAppearing();
        }
    }
}
