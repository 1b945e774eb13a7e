/*
 * Shows an assigned visit header as the page's binding context and, for technical visits only,
 * fills the detail list with materials loaded from the local database by the ID in a text field.
 */
using System;
using TellaVik.Clases;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_Consuta_Lista_Materiales : ContentPage
    {
        public Cls_Visitas_ERP EncabezadoVistaERP;
        /// <summary>
        /// Only "VisitaTecnica" loads materials; null or any other value leaves the list unchanged.
        /// </summary>
        public string tipo = null;
        public Frm_Consuta_Lista_Materiales()
        {
            InitializeComponent();
        }

        private void lsvDetalle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            this.BindingContext = EncabezadoVistaERP;
            if(tipo== "VisitaTecnica")
            {
                // int.Parse throws FormatException if TXTID holds empty or non-numeric text.
                lsvDetalle.ItemsSource = await App.Database.GetMaterialesIDAsync(int.Parse(TXTID.Text));

            }


        }
    }


}
