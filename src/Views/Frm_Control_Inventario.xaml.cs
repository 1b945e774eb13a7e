/*
 * Serves as a menu page for inventory control: each button handler creates a new form and pushes
 * it onto the navigation stack, so the back button returns here. The handlers share no state and
 * can run in any order.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_Control_Inventario : ContentPage
    {
        public Frm_Control_Inventario()
        {
            // Builds the controls declared in this page's XAML, so it must run before anything
            // touches them.
            InitializeComponent();
        }

        // ------------ NAVEGACIÓN ------------

        private async void BtnCompraRecope(object sender, EventArgs e)
        {
            // PushAsync needs this page to be hosted inside a NavigationPage. A fresh form is
            // created on every tap, so nothing from an earlier visit carries over.
            await Navigation.PushAsync(new Frm_COMPRAS_A_RECOPE());
        }

        private async void BtnTrasladoTanques(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Frm_TRASLADOS_A_TANQUES());
        }

        private async void BtnCortesTanques(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Frm_Corte_De_Tanques());
        }

        private async void BtnOrdenProduccion(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Frm_ORDEN_PRODUCCION());
        }

        private async void Btn_Ajuste_Inventario(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Frm_Reporte_Ajuste_Inventario());
        }


        private async void Btn_Cambios(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Frm_Confirmacion_Cambios());
        }

        private async void Btn_Traslado_Cilindros(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Frm_TRASLADO_CILINDROS());
        }

        private async void Btn_Corte_Cilindros(object sender, EventArgs e)
        {
            // Same pattern as the other handlers: awaiting inside async void lets the UI stay
            // responsive while the page transition runs.
            await Navigation.PushAsync(new Frm_CORTES_CILINDROS());
        }

    }
}
