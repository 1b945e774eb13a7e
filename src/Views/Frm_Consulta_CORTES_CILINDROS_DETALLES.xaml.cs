/*
 * Page that shows the detail rows for one cylinder-cut header. Before the page appears, the caller
 * sets Encabezado. OnAppearing binds the page to it, reads an id from TXTID and loads the matching
 * detail rows into lsvDetalle.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using System;
using TellaVik.Clases;
using System.Collections.Generic;
namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_Consulta_CORTES_CILINDROS_DETALLES : ContentPage
    {
        /// <summary>
        /// Header record; it must be assigned before the page appears because it becomes the
        /// binding context.
        /// </summary>
        public Cls_ZenletixApp_CORTES_CILINDROS Encabezado;
        public Frm_Consulta_CORTES_CILINDROS_DETALLES()
        {
            InitializeComponent();
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            this.BindingContext = Encabezado;
            //DATOS
            List<Cls_ZenletixApp_CORTES_CILINDROS_DETALLES> Datos = await App.Database.GetCortesCilindrosAsync(int.Parse(TXTID.Text));
            lsvDetalle.ItemsSource = Datos;
          
        }

        private void lsvDetalle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

        }
    }
}
