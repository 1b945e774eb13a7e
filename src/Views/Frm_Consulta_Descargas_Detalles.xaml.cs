/*
 * Shows one discharge record and, each time the page appears, lists that record's detail rows from
 * the app database by the ID in TXTID.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_Consulta_Descargas_Detalles : ContentPage
    {

        /// <summary>
        /// Assign before the page appears, because OnAppearing makes it the binding context.
        /// </summary>
        public Clases.Cls_Descargas_Graneleras_VRS_Facturacion EncabezadoDescargaERP;


        public Frm_Consulta_Descargas_Detalles()
        {
            InitializeComponent();
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            BindingContext = EncabezadoDescargaERP;
            // int.Parse throws a FormatException if the TXTID text is empty or not an integer.
            lsvDetalle.ItemsSource = await App.Database.GetDescargasDetallesAsync(int.Parse(TXTID.Text));
        }

        private void lsvDetalle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
        }
    }
}
