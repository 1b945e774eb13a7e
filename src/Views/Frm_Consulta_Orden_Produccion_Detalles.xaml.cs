/*
 * Shows a production order's header through data binding and lists its detail rows, loaded from
 * the app database each time the page appears using the id read from the TXTID field.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TellaVik.Clases;
namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_Consulta_Orden_Produccion_Detalles : ContentPage
    {
        /// <summary>
        /// Must be set before the page appears, because it becomes the binding context.
        /// </summary>
        public Cls_ORDEN_PRODUCCION Encabezado;
        
        public Frm_Consulta_Orden_Produccion_Detalles()
        {
            InitializeComponent();
        }
     
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            BindingContext = Encabezado;
            // TXTID is read after the binding context is set, and int.Parse throws if its text is
            // empty or not a whole number.
            lsvDetalle.ItemsSource = await App.Database.GetOrdenProduccionDetallesAsync(int.Parse(TXTID.Text));
        }
      
        private void lsvDetalle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            
        }
    }
}
