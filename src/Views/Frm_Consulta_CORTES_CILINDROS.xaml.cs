/*
 * Lists cylinder cut records for a day and lets the user send them. OnAppearing sets the date
 * picker to the app's adjusted current date and loads that day's records, and the consult button
 * reloads them for the picked date. Sending writes through DB_SQL and then reloads the current
 * day's list. Tapping a record opens a detail page that gets the record as its Encabezado.
 */
using System;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TellaVik.Clases;
namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_Consulta_CORTES_CILINDROS : ContentPage
    {

        public Frm_Consulta_CORTES_CILINDROS()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Reads FechaIngreso.Date.Value, so a date must be set; OnAppearing sets one when the page
        /// appears.
        /// </summary>
        async void BtnConsultar(System.Object sender, System.EventArgs e)
        {
            // Obtener encabezados segun la busqueda
            lsvDetalle.ItemsSource = await App.Database.DevuelveUltimo_Corte_Cilindros(FechaIngreso.Date.Value);
        }
        async void btnEnviar(object sender, EventArgs e)
        {
            cargando.IsVisible = true;
            // Disabling the page blocks repeat sends while the write runs; both branches turn it
            // back on.
            IsEnabled = false;

            if (!await DB_SQL.Escribe_Cortes_Cilindros(mensaje))
            {
                cargando.IsVisible = false;
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);
                IsEnabled = true;

            }
            else
            {

                #region Revisar datos generados e imprimir en pantalla

                cargando.IsVisible = false;
                // Obtener encabezados de la fecha actual
                lsvDetalle.ItemsSource = await App.Database.DevuelveUltimo_Corte_Cilindros(App.Database.GetAdjustedDateTime());

                #endregion

                IsEnabled = true;

            }


        }
        protected override async void OnAppearing()
        {
            FechaIngreso.Date = App.Database.GetAdjustedDateTime();
            lsvDetalle.ItemsSource = await App.Database.DevuelveUltimo_Corte_Cilindros(App.Database.GetAdjustedDateTime());
            base.OnAppearing();
        }
        void lsvDetalle_ItemSelected(System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            // Clearing the selection raises this event with a null item, which is ignored here.
            if (e.SelectedItem == null)
                return;
            NavegarDetalle(e.SelectedItem as Cls_ZenletixApp_CORTES_CILINDROS);
        }
        void NavegarDetalle(Cls_ZenletixApp_CORTES_CILINDROS detalle)
        {
            Frm_Consulta_CORTES_CILINDROS_DETALLES form = new Frm_Consulta_CORTES_CILINDROS_DETALLES();
            form.Encabezado = detalle;
            Navigation.PushAsync(form);
        }
    }
}
