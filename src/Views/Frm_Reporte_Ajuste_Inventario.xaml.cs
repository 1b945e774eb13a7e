/*
 * Collects an inventory adjustment for a chosen warehouse, saves it locally, then tries a remote
 * write. On appearing, the page fills the warehouse picker and sets the date and time fields. When
 * the warehouse or the watched text changes, the liters field is filled from the two percentages
 * and the warehouse capacity. The save handler checks each input in order, builds a
 * Cls_Ajuste_Inventario, stores it, attempts the remote write, and then returns the app to a new
 * AppShell.
 */
using DevExpress.XamarinForms.Editors;
using TellaVik.Clases;
using System;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.DeviceInfo;
namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_Reporte_Ajuste_Inventario : ContentPage
    {
        public Frm_Reporte_Ajuste_Inventario() { InitializeComponent(); }

        /// <summary>
        /// This runs every time the page is shown, so the warehouse list is reloaded and the date
        /// and time are reset to the adjusted current time.
        /// </summary>
        protected override async void OnAppearing()
        {
            ComboCisternaDestino.ItemsSource = await App.Database.GetBodegasAsync();
            dateFecha2.Date = App.Database.GetAdjustedDateTime();
            HORA2.Time = App.Database.GetAdjustedDateTime();
        }

        private async void BTNGUARDA(object sender, EventArgs e)
        {
            // Disabling the page blocks repeated taps while the awaits run. Every early return
            // turns it back on.
            this.IsEnabled = false;
            Cls_Ajuste_Inventario ct = new Cls_Ajuste_Inventario();
            ct.UsuarioIntGrado = App.UsuarioActualApp.IDUSUARIOINTEGRADO;
            ct.IdDispositivo = CrossDeviceInfo.Current.Id;

            #region Datos Generales
            if (string.IsNullOrWhiteSpace(TxtEncargado.Text))
            {
                await DisplayAlert("Alert", "Debe ingresar al Encargado.", "OK");
                this.IsEnabled = true;
                return;
            }
            ct.Encargado = TxtEncargado.Text;

            var fecha2 = dateFecha2.Date.Value;
            var Hora2 = HORA2.Time.Value;
            // The date part and the time part are joined with a 24-hour clock into a "yyyy-MM-dd
            // HH:mm:ss" string. The full date is also kept separately in Fecha.
            String fechaHora = fecha2.ToString("yyyy-MM-dd") + " " + Hora2.ToString("HH:mm:ss");
            ct.HoraFecha = fechaHora;
            ct.Fecha = dateFecha2.Date.Value;

            ct.Procesado = false;
            #endregion

            #region Destino
            Cls_lista_Bodegas cisterna = (Cls_lista_Bodegas)ComboCisternaDestino.SelectedItem;
            if (cisterna != null)
            {
                ct.NombreDestino = cisterna.Nombre;
                ct.CodigoDestino = cisterna.CodigoCisterna;
            }
            else
            {
                await DisplayAlert("Alert", "Seleccionar Bodega destino", "OK");
                this.IsEnabled = true;
                return;
            }

            // TryParse fails on empty or non-numeric text and uses the current culture's number
            // format.
            if (!float.TryParse(TxtPorcentajeInicial.Text, out float inicial))
            {
                await DisplayAlert("Alert", "Debe ingresar el % inicial destino.", "OK");
                this.IsEnabled = true;
                return;
            }
            ct.PorcentajeInicialDestino = inicial;

            if (!float.TryParse(TxtPorcentajeDestino.Text, out float final))
            {
                await DisplayAlert("Alert", "Debe ingresar el % final destino.", "OK");
                this.IsEnabled = true;
                return;
            }
            ct.PorcentajeFinalDestino = final;

            // The liters value may be filled in by CargaLitros, but the number in the box when
            // saving is the one stored.
            if (!float.TryParse(TxtLitros.Text, out float litros))
            {
                await DisplayAlert("Alert", "Debe ingresar la cantidad de litros.", "OK");
                this.IsEnabled = true;
                return;
            }
            ct.Cantidad_Litros = litros;

            ct.Observaciones = TxtObservaciones.Text;

            object selectedItem = SumaResta.SelectedItem;
            if (selectedItem == null)
            {
                await DisplayAlert("Alert", "Seleccionar si es SUMA/RESTA", "OK");
                this.IsEnabled = true;
                return;
            }
            ct.Suma_Resta = selectedItem.ToString();

            #endregion

            #region Guarda registro de Ajuste en la base de datos Local
            // The local save happens before the remote attempt, so the record is kept even when
            // the remote write fails.
            await App.Database.Save_Ajuste_Inventario_Async(ct);
            #endregion

            #region Escribe en la base de datos remota
            var escritura_db_remota = await DB_SQL.Escribe_Ajuste_Inventario(mensaje);
            // Verificar la escritura en la BD Remota
            if (!escritura_db_remota)
            {
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);
            }
            #endregion

            await DisplayAlert("Alert", "El registro se guardo correctamente", "OK");
            this.IsEnabled = true;
            // Setting a new AppShell as MainPage throws away the current navigation stack.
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
                double Capacidad = 0;
                Cls_lista_Bodegas bodega = (Cls_lista_Bodegas)ComboCisternaDestino.SelectedItem;
                if (bodega != null)
                {
                    Capacidad = bodega.Capacidad;
                    // The liters are the percentage difference times capacity. For example, final
                    // 80, initial 30 and capacity 10000 give (50/100)*10000 = 5000. If either text
                    // doesn't parse, the exception is caught and TxtLitros keeps its previous
                    // value.
                    double litros=((double.Parse(TxtPorcentajeDestino.Text)-double.Parse(TxtPorcentajeInicial.Text))/100)*Capacidad;
                    this.TxtLitros.Text = litros.ToString();
                }
            }
            catch
            {

            }
        }


        /// <summary>
        /// This handler recomputes the liters on each text change in whatever entry it is attached
        /// to.
        /// </summary>
        private void LlenaCantidadListros(object sender, TextChangedEventArgs e)
        {
            CargaLitros();
        }
    }
}
