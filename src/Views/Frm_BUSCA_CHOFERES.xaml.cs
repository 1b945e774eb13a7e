/*
 * Shows a searchable list of driver records (Cls_Choferes) loaded from the local database when the
 * page appears. Typing in the search bar filters that list by Nombre or Cedula. A button syncs the
 * records through DB_SQL and reloads them, but only when internet access is available. Picking a
 * row copies its Nombre into Data and closes the modal page. The list field holds the last loaded
 * set, and every filter runs against it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TellaVik.Clases;
using static TellaVik.App;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Essentials = Xamarin.Essentials;
using Xamarin.CommunityToolkit.Extensions;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_BUSCA_CHOFERES : ContentPage
    {
        /// <summary>
        /// Stays null until a row is selected, then holds a new record with only Nombre filled in.
        /// </summary>
        public Cls_Choferes Data { get; set; }

        /// <summary>
        /// The full unfiltered set from the last load, so clearing the search text brings back
        /// every row.
        /// </summary>
        List<Cls_Choferes> list = new List<Cls_Choferes>();

        public Frm_BUSCA_CHOFERES()
        {
            InitializeComponent();

            
        }

        private void SearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            lsvDetalle.BeginRefresh();

            if (String.IsNullOrWhiteSpace(e.NewTextValue))
            {
                lsvDetalle.ItemsSource = list;
            }
            else
            {
                // Both the query and the fields are lowercased, so the match ignores case: "ana"
                // matches the Nombre "ANA LOPEZ".
                var filtro = e.NewTextValue.ToLower();
                lsvDetalle.ItemsSource = list.Where(i => i.Nombre.ToLower().Contains(filtro) || i.Cedula.ToLower().Contains(filtro));
            }

            lsvDetalle.EndRefresh();
        }

        protected async override void OnAppearing()
        {

            var getList = await App.Database.GetListaChoferesAsync();

            // When the catalog is empty, the method returns before binding and before
            // base.OnAppearing, so the list and focus stay unchanged.
            if (getList.Count() == 0)
            {
                await DisplayAlert("Alert", "catálogo de Choferes se encuentra vacío favor sincronizar. ", "OK");

                return;
            }

            list = getList;
            lsvDetalle.ItemsSource = list;
            base.OnAppearing();

            BuscaCliente.Focus();
            
        }

        private async void BtnActualiza(object sender, EventArgs e)
        {
            
            if (Essentials.Connectivity.NetworkAccess != Essentials.NetworkAccess.Internet)
            {
                // The toast stays up for 10000 ms, and no sync is attempted.
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);
                return;
            }

            try
            {
                // The page is disabled during the sync to block repeated taps; both the success
                // and error paths re-enable it and hide the indicator.
                IsEnabled = false;
                cargando.IsVisible = true;

                await DB_SQL.EscribeChoferesLite(mensaje);

                // The list is reloaded from the local database so it matches what the sync just
                // wrote.
                list = await App.Database.GetListaChoferesAsync();

                lsvDetalle.ItemsSource = list;

                cargando.IsVisible = false;
                IsEnabled = true;
            }
            catch (Exception ex)
            {
                cargando.IsVisible = false;
                IsEnabled = true;
                await DisplayAlert("Alert", "Error al cargar los choferes: " + ex.Message, "OK");
            }
        }

        private async void lsvDetalle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {

                
                    var datas = e.SelectedItem as Cls_Choferes;

                    this.Data = new Cls_Choferes();

                this.Data.Nombre = datas.Nombre;
                    


                    // Data is set before the page is popped, so it is already filled in when the
                    // modal closes.
                    Navigation.PopModalAsync();


               
            }
        }

    }
}
