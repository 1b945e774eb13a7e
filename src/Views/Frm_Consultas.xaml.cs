/*
 * A Xamarin.Forms menu page that sends the user to separate query screens. Each handler is an
 * event handler with a (sender, EventArgs) signature that builds a new page and pushes it onto
 * this page's navigation stack. The pushed page sits above this menu, so going back returns here.
 * The handlers share no state, and they can be called in any order.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_Consultas : ContentPage
    {
        public Frm_Consultas()
        {
            // Builds the controls declared in the page's XAML, which is compiled at build time
            // because of the XamlCompilation attribute above; controls declared in XAML can't be
            // used before this runs.
            InitializeComponent();
        }

        /// <summary>
        /// Handlers are async void because event handlers must return void; awaiting PushAsync lets
        /// the navigation animation finish without blocking the UI thread. Each tap creates a new
        /// page instance, so nothing entered on an earlier visit is kept.
        /// </summary>
        private async void BtnConsultaReporteServicioTecnico(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Frm_Consulta_Reporte_Servicio_Tecnico());
        }

        private async void BtnConsultaVisitaAsesoras(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Frm_Consulta_Visita_Asesoras());
        }


        /// <summary>
        /// Despite the handler name, this opens the Frm_Consulta_Visitas_ERP page.
        /// </summary>
        private async void BtnConsultaVisitasTecnicas(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Frm_Consulta_Visitas_ERP());
        }

        private async void BtnConsultaSolicitudMantenimientoCorrectivo(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Frm_Consulta_Solicitud_MantenimientoCorrectivo());
        }

        private async void BtnConsultaDescargas(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Frm_Consulta_Descargas());
        }

        private async void BtnConsultaCargas(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Frm_Consulta_Cargas());
        }

        private async void BtnConsultaRemesas(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Frm_Consulta_Remesas());
        }

        private async void BtnConsultaSuministroCombustible(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Frm_Consulta_Suministro_Combustible_Unidades());
        }

        private async void BtnConsultaComprasRecope(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Frm_Consulta_Compras_Recope());
        }

        private async void BtnConsultaTraslado_A_Tanques(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Frm_Consulta_TRASLADOS_A_TANQUES());
        }

        private async void BtnConsultaCortesTanques(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Frm_Consulta_Cortes_Tanques());
        }

        private async void BtnConsultaOrdenProduccion(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Frm_Consulta_Orden_Produccion());
        }

        private async void BtnConsultaAjusteInventario(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Frm_Consulta_Ajuste_Inventario());
        }

        private async void BtnConsultaCambios(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Frm_Consulta_Confirmacion_Cambios());
        }

        private async void BtnConsultaTrasladoCilindros(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Frm_Consulta_TRASLADOS_CILINDROS());
        }

        private async void BtnConsultaCortesCilindros(object sender, EventArgs e)
        {
            // Follows the same pattern as every handler above: one tap pushes one new page.
            await Navigation.PushAsync(new Frm_Consulta_CORTES_CILINDROS());
        }

    }
}
