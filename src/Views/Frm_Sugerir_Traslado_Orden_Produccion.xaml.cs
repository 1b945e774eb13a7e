/*
 * Shows a modal page where the user picks a date and a source type ("Traslado de cilindros" or
 * "Orden de producción"), loads the matching records for that date through DB_SQL into lsvDetalle,
 * and closes once a row is chosen. The CheTipo checkbox switches every query to its "Importado"
 * variant. The chosen row's IdNubeEncabezadoRemesa and the source text are left in the public Data
 * property.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using TellaVik.Clases;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_Sugerir_Traslado_Orden_Produccion : ContentPage
    {
        /// <summary>
        /// Stays null until a row is selected; each selection replaces it with a new object.
        /// </summary>
        public Cls_ORDEN_PRODUCCION Data { get; set; }
        List<Cls_ORDEN_PRODUCCION> list = new List<Cls_ORDEN_PRODUCCION>();
        public Frm_Sugerir_Traslado_Orden_Produccion()
        {
            InitializeComponent();
        }

        async void BtnTraslado(object sender, EventArgs e)
        {
        }

        void BtnOrdenProduccion(object sender, EventArgs e)
        {
        }



        protected async override void OnAppearing()
        {
            // Runs on every appearance, so the date resets to the adjusted current date each time
            // the page is shown.
            this.Fecha.Date = App.Database.GetAdjustedDateTime();

        }

        void lsvDetalle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the list's selection raises this event with a null item, so this check
            // skips that case.
            if (e.SelectedItem != null)
            {
                var origen = ComboSugerido.SelectedItem;
                Cls_ORDEN_PRODUCCION orden = e.SelectedItem as Cls_ORDEN_PRODUCCION;
                Data = new Cls_ORDEN_PRODUCCION();
                Data.IdNubeEncabezadoRemesa = orden.IdNubeEncabezadoRemesa;
                // Reads the combo at selection time, so Sugerido can differ from the source used
                // for the query if the combo was changed afterwards.
                Data.Sugerido = origen.ToString();
                Navigation.PopModalAsync();
            }
        }

        void SearchBar_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {

        }


        async void BtnConsultar(System.Object sender, System.EventArgs e)
        {
            var Origen = ComboSugerido.SelectedItem;
            // Without a source there is no query to choose, so the user is alerted and nothing
            // loads.
            if (Origen == null)
            {
                await DisplayAlert("Alert", "Seleccionar origen destino de cilindros.", "OK");
                return;
            }
            this.lsvDetalle.ItemsSource = null;
            cargando.IsVisible = true;
            // Offline, the list stays empty because ItemsSource was already cleared above.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);
                cargando.IsVisible = false;
                return;
            }
            var fecha = Fecha.Date.Value;
            if (CheTipo.IsChecked == false)
            {
                // The source is matched by its exact display text; any other text leaves the list
                // empty.
                if (Origen.ToString() == "Traslado de cilindros")
                {
                    this.lsvDetalle.ItemsSource = DB_SQL.ObtenerTraslados(fecha);
                }
                if (Origen.ToString() == "Orden de producción")
                {
                    this.lsvDetalle.ItemsSource = DB_SQL.ObtenerOrdenProduccion(fecha);
                }

            }
            else
            {
                if (Origen.ToString() == "Traslado de cilindros")
                {
                    this.lsvDetalle.ItemsSource = DB_SQL.ObtenerTrasladosImportado(fecha);
                }
                if (Origen.ToString() == "Orden de producción")
                {
                    this.lsvDetalle.ItemsSource = DB_SQL.ObtenerOrdenProduccionImportado(fecha);
                }
            }


            cargando.IsVisible = false;
        }

        void SelectOrigen(System.Object sender, System.EventArgs e)
        {
          
             
        }
    }
}
