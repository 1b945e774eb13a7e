/*
 * Shows the detail rows of a cylinder transfer: when the page appears it binds the assigned
 * Encabezado, then loads matching records from App.Database by the number in TXTID.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TellaVik.Clases;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_Consulta_TRASLADOS_CILINDROS_DETALLES : ContentPage
    {    public Cls_TRASLADO_DE_CILINDROS Encabezado;

        public Frm_Consulta_TRASLADOS_CILINDROS_DETALLES()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Encabezado must be assigned before the page appears.
            BindingContext = Encabezado;
            // Int32.Parse throws if TXTID is empty or not a whole number.
            lsvDetalle.ItemsSource = await App.Database.GetTrasladosCilindrosAsync(Int32.Parse(TXTID.Text));
        }

        private void lsvDetalle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

        }
    }
}
