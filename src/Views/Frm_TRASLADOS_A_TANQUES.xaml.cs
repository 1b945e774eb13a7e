/*
 * Records a liquid transfer between two cisterns and computes the liters moved. When the page
 * appears, both pickers are filled from the same cistern list, and the date and time editors get
 * the adjusted current time. The save handler checks each field in turn and builds a
 * Cls_TRASLADOS_A_TANQUES record. It stores the record locally, then calls DB_SQL and finally
 * resets the app to a new AppShell. Changing the destination selection or its percentage fields
 * recomputes TxtLitros from the destination capacity.
 */
using DevExpress.XamarinForms.Editors;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.DeviceInfo;
using TellaVik;
using TellaVik.Clases;
using Xamarin.CommunityToolkit.Extensions;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_TRASLADOS_A_TANQUES : ContentPage
    {
        public Frm_TRASLADOS_A_TANQUES()
        {
           
            InitializeComponent();
            
        }

        protected async override void OnAppearing()
        {
            // The two pickers get separate results from separate calls, so each one holds its own
            // list.
            ComboCisternaOrigen.ItemsSource = await App.Database.GetBodegasCisternasGraneleraAsync();
            ComboCisternaDestino.ItemsSource = await App.Database.GetBodegasCisternasGraneleraAsync();
            dateFecha2.Date = App.Database.GetAdjustedDateTime();
            HORA2.Time = App.Database.GetAdjustedDateTime();
        }

        private async void BTNGUARDA(object sender, EventArgs e)
        {
           
            // The page stays disabled while the save runs, so repeated taps cannot start a second
            // save. Every early return below turns it back on.
            IsEnabled = false;

            var datos = new Cls_TRASLADOS_A_TANQUES();
            datos.UsuarioIntGrado = App.UsuarioActualApp.IDUSUARIOINTEGRADO;
            datos.IdDispositivo = CrossDeviceInfo.Current.Id;

            // Only an empty string stops here. A null Text does not equal "" and passes through.
            if (TxtEncargado.Text == "")
            {
                await DisplayAlert("Alert", "Debe ingresar al Encargado.", "OK");
                IsEnabled = true;
                return;
            }
            datos.Encargado = TxtEncargado.Text;


            var Fecha = dateFecha2.Date.Value;
            var Hora = HORA2.Time.Value;
            // Joins the picked date and time into a "yyyy-MM-dd HH:mm:ss" string, stored next to
            // the plain Fecha value.
            var Fechasql = Fecha.ToString("yyyy-MM-dd") + ' ' + Hora.ToString("HH:mm:ss");
            datos.HoraFecha = Fechasql;
            datos.Fecha = dateFecha2.Date.Value;
            datos.Procesado = false;

            Cls_lista_Bodegas caja = (Cls_lista_Bodegas)ComboCisternaOrigen.SelectedItem;
            if (caja != null)
            {
                datos.NombreOrigen = caja.Nombre;
                datos.CodigoOrigen = caja.CodigoCisterna;
            }
            else
            {
                await DisplayAlert("Alert", "Seleccionar Bodega de origen", "OK");
                IsEnabled = true;
                return;
            }
          
            caja = (Cls_lista_Bodegas)ComboCisternaDestino.SelectedItem;
            if (caja != null)
            {
                datos.NombreDestino = caja.Nombre;
                datos.CodigoDestino = caja.CodigoCisterna;
                
            }
            else
            {
                await DisplayAlert("Alert", "Seleccionar Bodega destino", "OK");
                IsEnabled = true;
                return;
            }

            datos.NumeroFacturaCompra = TxtNumeroFactura.Text;

            // float.TryParse uses the current culture. Empty or non-numeric text shows an alert
            // and aborts without saving anything.
            if (!float.TryParse(TxtLitros.Text, out float litros))
            {
                await DisplayAlert("Alert", "Debe ingresar la cantidad de litros.", "OK");
                IsEnabled = true;
                return;
            }
            datos.Cantidad_Litros = litros;


            if (!float.TryParse(TxtPorcentajeOrigen.Text, out float origen))
            {
                await DisplayAlert("Alert", "Debe ingresar el % de origen.", "OK");
                IsEnabled = true;
                return;
            }
            datos.PorcentajeFinalOrigen = origen;


            if (!float.TryParse(TxtPorcentajeInicial.Text, out float inicial))
            {
                await DisplayAlert("Alert", "Debe ingresar el % inicial destino.", "OK");
                IsEnabled = true;
                return;
            }
            datos.PorcentajeInicialDestino = inicial;

            if (!float.TryParse(TxtPorcentajeDestino.Text, out float final))
            {
                await DisplayAlert("Alert", "Debe ingresar el % final destino.", "OK");
                IsEnabled = true;
                return;
            }
            datos.PorcentajeFinalDestino = final;

            datos.Observaciones = TxtObservaciones.Text;

            // The local save is awaited first, so the record exists on the device whatever the
            // remote call returns.
            await App.Database.Save_Traslado_A_Bodegas_Async(datos);
            bool respuesta = await DB_SQL.Escribe_Traslado_A_Tanques(mensaje);

            // A false result shows a ten-second connectivity toast. The success alert and
            // navigation below still run.
            if (!respuesta)
            {
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);
            }

           
                await DisplayAlert("Alert", "El registro se guardo correctamente", "OK");
                IsEnabled = true;

                // Replacing MainPage with a new AppShell drops this page and its navigation stack.
                Application.Current.MainPage = new AppShell();

           
        }

        private void SeleccionaCisterna(object sender, EventArgs e)
        {
            CargaLitros();

        }

        public void CargaLitros() 
        {
            try
            {
                double capacidad = 0;
                Cls_lista_Bodegas caja = (Cls_lista_Bodegas)ComboCisternaDestino.SelectedItem;
                if (caja != null)
                {
                    capacidad = caja.Capacidad;

                    // Liters equal the percentage-point rise of the destination times its
                    // capacity. For example, with capacity 5000, initial 20 and final 80, the
                    // result is (80-20)/100*5000 = 3000.
                    double litrosVaciar = ((double.Parse(TxtPorcentajeDestino.Text) - double.Parse(TxtPorcentajeInicial.Text))) / 100 * capacidad;
                    TxtLitros.Text = litrosVaciar.ToString();
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Fires on text changes in the percentage fields, so the liters value follows each edit.
        /// </summary>
        private void LlenaCantidadListros(object sender, TextChangedEventArgs e)
        {
            CargaLitros();
        }
    }
}
