/*
 * Lets the user pick a date and an entry/exit type, loads the matching remittance report from
 * App.Database into the list, and sends data through DB_SQL before reloading the latest report.
 * Tapping a row opens its detail page. Swiping a "Llegada" row offers a comparison page. Modal
 * dismissal is tracked through an application-wide ModalPopping handler tied to one stored page
 * reference.
 */
using System;

using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TellaVik.Clases;


namespace TellaVik.Views
{
    [XamlCompilation( XamlCompilationOptions.Compile )]
    public partial class Frm_Consulta_Remesas : ContentPage
    {
        public static Cls_Remesas_Cilindros RemesaSalida;
        /// <summary>
        /// Modal page that HandleModalPoppingGuardaImpresora compares against; set back to null
        /// once that modal pops.
        /// </summary>
        PruebaImprimir _myModalPageGuardaImpresora;

        public Frm_Consulta_Remesas( )
        {
            InitializeComponent( );
        }


        /// <summary>
        /// OnAppearing preselects index 1 of EntradaSalida, so in the usual flow a type is selected
        /// before this query runs.
        /// </summary>
        private async void BtnConsultar( object sender, EventArgs e )
        {
            DateTime Fecha = FechaIngreso.Date.Value;
            var Tipo = EntradaSalida.SelectedItem;

            lsvDetalle.ItemsSource = await App.Database.DevuelveReporteRemesas( Fecha, Tipo.ToString() );

        }

        private async void btnEnviar( object sender, EventArgs e )
        {

            // The loading indicator and page are restored on both outcomes below, so a failed send
            // doesn't leave the page locked.
            cargando.IsVisible = true;
            IsEnabled = false;

            // A false result is reported as missing connectivity in a toast shown for 10000 ms (10
            // seconds).
            if ( await Clases.DB_SQL.Escribe_Remesas( mensaje ) == false )
            {
                cargando.IsVisible = false;
                await this.DisplayToastAsync( "No hay Internet Verifique Conexión", 10000 );
                IsEnabled = true;
            }
            else
            {
                cargando.IsVisible = false;
                // After a successful send the list shows the latest report for the adjusted
                // current time, not the date chosen in FechaIngreso.
                lsvDetalle.ItemsSource = await App.Database.DevuelveUltimoReporteRemesas( App.Database.GetAdjustedDateTime( ) );

                IsEnabled = true;
            }

        }


        protected override async void OnAppearing( )
        {

            // Runs on every appearance, so returning from a detail page resets the date and type
            // chosen earlier.
            FechaIngreso.Date = ( App.Database.GetAdjustedDateTime( ) );
            EntradaSalida.SelectedIndex = 1;


            base.OnAppearing( );
        }


        async void lsvDetalle_ItemSelected( object sender, SelectedItemChangedEventArgs e )
        {
            // A null selection, such as when the selection is cleared, is ignored.
            if (e.SelectedItem == null)
                return;
            NavegarDetalle( e.SelectedItem as Cls_Remesas_Cilindros );
        }
        private void NavegarDetalle( Cls_Remesas_Cilindros detalle )
        {
            var NewPag = new Frm_Consulta_Remesas_Detalles
            {
                EncabezadoRemesas = detalle
            };

            Navigation.PushAsync( NewPag );
        }


        /// <summary>
        /// ModalPopping fires for every modal in the app, so the handler unsubscribes itself after
        /// matching its own page and runs once per subscription.
        /// </summary>
        async void HandleModalPoppingGuardaImpresora( object sender, ModalPoppingEventArgs e )
        {
            // Check if the Modal that is being dismissed is our Modal. Useful when there's more than one Modal.
            if ( e.Modal == _myModalPageGuardaImpresora )
            {
                var Impresora = _myModalPageGuardaImpresora.Data.IMPRESORA;

                // Null out the Modal
                _myModalPageGuardaImpresora = null;
                // Detach the handler so we don't leak memory
                Application.Current.ModalPopping -= HandleModalPoppingGuardaImpresora;
            }
        }


        private async void BtnImprimir( object sender, EventArgs e )
        {
        }


        private async void ClickCoparativa( object sender, EventArgs e )
        {
            // The record is the list row behind the swiped item, taken from its BindingContext.
            var RegistroSeleccionado = ( Cls_Remesas_Cilindros ) ( (SwipeItem)sender ).BindingContext;

            // Only arrival records can be compared; other types are ignored without a message.
            if ( RegistroSeleccionado.Tipo == "Llegada" )
            {
                if ( await DisplayAlert( "Pregunta?", "¿Desea hacer la comparativa del registro seleccionado?", "si", "No" ) )
                {
                    NavegarComparativa( RegistroSeleccionado );
                }
            }

        }
        private void NavegarComparativa( Cls_Remesas_Cilindros detalle )
        {
            // The swiped record is handed to the comparison page through EncabezadoRemesas before
            // it is pushed.
            var NewPag = new Frm_Consulta_Comparar_Remesa
            {
                EncabezadoRemesas = detalle
            };

            Navigation.PushAsync( NewPag );
        }

        private void BtnListaInfoInicialRemesa( object sender, EventArgs e )
        {
        }

    }
}
