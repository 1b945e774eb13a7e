/*
 * Shows a modal list of materials from the app database and lets the user narrow it by the type
 * picked in a combo box. Picking a row copies its code, name and type into Data and closes the
 * page. Each time the page appears the full list is reloaded, which replaces any type filter
 * applied before.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DevExpress.XamarinForms.Editors;
using TellaVik.Clases;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class frm_Materiales_Requeridos : ContentPage
    {
        public List<Cls_Materiales> DetallesListaMemoria { get; set; }

        public Cls_Materiales Data { get; set; }

        List<Cls_Materiales> list = new List<Cls_Materiales>();

        public frm_Materiales_Requeridos()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            lsvDetalle.ItemsSource = await App.Database.Get_Materiales_Async();
        }

        private async void lsvDetalle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                var Item = e.SelectedItem as Cls_Materiales;

                // Data gets a new object carrying only these three values, not the selected row
                // itself.
                Data = new Cls_Materiales
                {
                    CodigoMaterial = Item.CodigoMaterial,
                    Material = Item.Material,
                    Tipo = Item.Tipo,
                };

                Navigation.PopModalAsync();
            }
        }

        void ItemBorrar(System.Object sender, System.EventArgs e)
        {

        }

        async void BtnGuardaMaterial(System.Object sender, System.EventArgs e)
        {


        }

        async void ComboSelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            var sel = this.ComboTipo.SelectedValue;
            string tipo = sel?.ToString();



            // With no type chosen the current list is left as it is, rather than queried with a
            // null type.
            if (sel != null)
            {
                lsvDetalle.ItemsSource = await App.Database.Get_Materiales_X_Tipo_Async(tipo);
            }


        }
    }

}
