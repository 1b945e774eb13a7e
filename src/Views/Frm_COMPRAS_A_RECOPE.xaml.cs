/*
 * Records a purchase by weight. When the page appears it fills three pickers from the local
 * database and sets the date and time pickers. The save handler disables the page and rejects an
 * invoice number that is already stored. It then checks each field in turn, and the first failure
 * shows an alert, re-enables the page and stops. A valid record is saved locally, then sent to the
 * SQL side, and the form is cleared. Two text-changed handlers derive price per kilo and litres,
 * and a lookup button opens a driver search modal whose chosen name is copied back when it is
 * popped.
 */
using DevExpress.XamarinForms.Editors;
using System;
using System.Collections.Generic;
using TellaVik.Clases;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using System.Linq;
using Plugin.DeviceInfo;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_COMPRAS_A_RECOPE : ContentPage
    {
        ///   variables necesarias para usar el modal que busca los choferes
        ///
        Frm_BUSCA_CHOFERES _myModalPage;


        #region Constructor para la inicialización del componente principal
        /// <summary>
        /// Constructor para la inicialización del componente principal
        /// </summary>
        public Frm_COMPRAS_A_RECOPE()
        {
            InitializeComponent();

        }
        #endregion

        #region Evento de inicio o carga principal del componente
        /// <summary>
        /// Runs each time the page appears, so the three lists are queried again on every
        /// appearance, not only on first load.
        /// </summary>
        protected override async void OnAppearing()
        {
            /// Carga Flota de camiones
            ///
            ComboFlota.ItemsSource = await App.Database.GetFLOTASListaCAbezalesAsync();
            ComboCisterna.ItemsSource = await App.Database.GetCisternaAsync();
            ComboBodegaDestino.ItemsSource = await App.Database.GetBodegasDestinoAsync();
            // Both pickers start from the database helper's adjusted time, while the reset after a
            // save uses DateTime.Now instead.
            dateFecha2.Date = App.Database.GetAdjustedDateTime();
            HORA2.Time = App.Database.GetAdjustedDateTime();
        }
        #endregion

        #region Acción al presionar el botón de guardar
        /// <summary>
        /// The duplicate-invoice lookup runs before any field is checked. Every early return sets
        /// IsEnabled back to true so the user can correct the input and press again.
        /// </summary>
        private async void BTNGUARDA(object sender, EventArgs e)
        {
            /// deshabilita el botón de guardar inmeditamente para evitar doble click, antes de la
            /// espera de la consulta de factura repetida
            ///
            IsEnabled = false;

            // Any stored purchase with the same invoice text blocks the save, and the alert quotes
            // the first match's date and total.
            List<Cls_Compras_RECOPE> RepetidoCompras = await App.Database.DevuelveComprasRecopeRepetida(TxtNumeroFactura.Text);
            if (RepetidoCompras.Count() != 0)
            {
                await DisplayAlert("Alert", "Numero de factura ya existe en el sistema Con fecha: " + RepetidoCompras[0].Fecha.ToString() + ", monto de: " + RepetidoCompras[0].Precio_Total.ToString() + ".", "OK");
                IsEnabled = true;
                return;
            }

            Cls_Compras_RECOPE ComprasRecope = new Cls_Compras_RECOPE();
            ComprasRecope.UsuarioIntGrado = App.UsuarioActualApp.IDUSUARIOINTEGRADO;
            
            // The device identifier from the device-info plugin is stored with the row.
            ComprasRecope.IdDispositivo = CrossDeviceInfo.Current.Id;

            if (string.IsNullOrEmpty(TxtChofer.Text))
            {
                await DisplayAlert("Alert", "Debe ingresar al Chofer.", "OK");
                IsEnabled = true;
                return;
            }
            ComprasRecope.Chofer = TxtChofer.Text;


            // .Value throws if either picker holds no value; both are set in OnAppearing and again
            // after each save.
            DateTime FechaSeleccionada = dateFecha2.Date.Value;
            DateTime HoraSeleccionada = HORA2.Time.Value;

            // Formatear la fecha y la hora
            string fechaFormateada = FechaSeleccionada.ToString("yyyy-MM-dd");
            string horaFormateada = HoraSeleccionada.ToString("HH:mm:ss");



            // HH is the 24-hour clock, so 2:07:09 PM is written as "14:07:09" after the
            // "yyyy-MM-dd" part and a single space.
            string horaFecha = fechaFormateada + " " + horaFormateada;
            ComprasRecope.HoraFecha = horaFecha;
            // Fecha takes the date picker's value, while the combined string also carries the
            // chosen time.
            ComprasRecope.Fecha = dateFecha2.Date.Value;

            // New rows are always stored with Procesado set to false.
            ComprasRecope.Procesado = false;

            // Each selected item is cast to the type of the list loaded for that picker in
            // OnAppearing. An unselected picker yields null and stops the save.
            Cls_FLOTA_TODAS FlotaSeleccionado = (Cls_FLOTA_TODAS)ComboFlota.SelectedItem;
            if (FlotaSeleccionado != null)
            {
                ComprasRecope.Nplaca = FlotaSeleccionado.PLACA;
                ComprasRecope.CodigoPlaca = FlotaSeleccionado.CODIGO;
            }
            else
            {
                await DisplayAlert("Alert", "Seleccionar Flota", "OK");
                IsEnabled = true;
                return;
            }


            // The cisterna picker's items are bodega list entries; both the display name and the
            // cisterna code are stored.
            Cls_lista_Bodegas CisternaSeleccionado = (Cls_lista_Bodegas)ComboCisterna.SelectedItem;
            if (CisternaSeleccionado != null)
            {
                ComprasRecope.Cisterna = CisternaSeleccionado.Nombre;
                ComprasRecope.CodigoCisterna = CisternaSeleccionado.CodigoCisterna;
            }
            else
            {
                await DisplayAlert("Alert", "Seleccionar Bodega", "OK");
                IsEnabled = true;
                return;
            }


            Cls_BODEGA_DESTINO_REMESA BodegaSeleccionado = (Cls_BODEGA_DESTINO_REMESA)ComboBodegaDestino.SelectedItem;
            if (BodegaSeleccionado != null)
            {
                ComprasRecope.BodegaDestino = BodegaSeleccionado.Codigo;
            }
            else
            {
                await DisplayAlert("Alert", "Seleccionar Bodega", "OK");
                IsEnabled = true;
                return;
            }

            // TryParse with no culture argument uses the current culture, so the decimal separator
            // follows the device locale.
            if (!float.TryParse(TxtKilos.Text, out float kilos))
            {
                await DisplayAlert("Alert", "Debe ingresar la cantidad en Kilos.", "OK");
                IsEnabled = true;
                return;
            }
            ComprasRecope.Cantidad_Kilos = kilos;

            if (!float.TryParse(TxtPrecio_x_Kilo.Text, out float precioKilo))
            {
                await DisplayAlert("Alert", "Debe ingresar el precio por Kilo.", "OK");
                IsEnabled = true;
                return;
            }
            ComprasRecope.Precio_X_Kilo = precioKilo;

            if (string.IsNullOrEmpty(TxtNumeroFactura.Text))
            {
                await DisplayAlert("Alert", "Debe ingresar el número de factura.", "OK");
                IsEnabled = true;
                return;
            }
            ComprasRecope.NumeroFactura = TxtNumeroFactura.Text;


            if (!float.TryParse(TxtDensidad.Text, out float densidad))
            {
                await DisplayAlert("Alert", "Debe ingresar la densidad.", "OK");
                IsEnabled = true;
                return;
            }
            ComprasRecope.Densidad = densidad;

           
            // Litres and total are read from the fields filled by the change handlers, so they
            // reflect the last successful calculation; a total left empty gets its alert.
            ComprasRecope.Cantidad_Litros = float.Parse(TxtLitros.Text);
            if (!float.TryParse(TxtPrecioTotal.Text, out float precioTotal))
            {
                await DisplayAlert("Alert", "Debe ingresar el precio total.", "OK");
                IsEnabled = true;
                return;
            }
            ComprasRecope.Precio_Total = precioTotal;

            ComprasRecope.Observaciones = TxtObservaciones.Text;


            /// guarda en la base de datos local
            ///
            await App.Database.Save_Compra_RECOPE_Async(ComprasRecope);

            /// guarda en la base de datos SQl 
            ///
            if (!(await DB_SQL.Escribe_Compras_Recope(mensaje))) 
            {
                // The toast stays up for 10000 ms. The row is already stored locally at this
                // point, and the success alert below still appears.
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);
            }

            await DisplayAlert("Alert", "El registro se guardo correctamente", "OK");
            TxtChofer.Text = null;
            TxtNumeroFactura.Text = null;

            // Setting SelectedIndex to -1 clears each picker, so the null checks force fresh
            // choices on the next save.
            ComboBodegaDestino.SelectedIndex = -1;
            ComboCisterna.SelectedIndex = -1;
            ComboFlota.SelectedIndex = -1;

            dateFecha2.Date = DateTime.Now;
            HORA2.Time = DateTime.Now;

            TxtKilos.Text = null;
            TxtPrecioTotal.Text = null;
            TxtPrecio_x_Kilo.Text = null;
            TxtDensidad.Text = null;
            TxtLitros.Text = null;
            TxtObservaciones.Text = null;
           

           

            IsEnabled = true;
        }
        #endregion

        #region Evento del componente de texto del precio total
        /// <summary>
        /// Price per kilo is total divided by kilos; for example, a total of 500000 over 2000 kilos
        /// shows 250. Because the division is on doubles, kilos of 0 gives infinity rather than an
        /// exception.
        /// </summary>
        public void CargaPrecioTotal(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The per-kilo field is cleared only when both inputs are empty. With just one
                // empty, Parse throws and the empty catch leaves the previous value in place.
                if (TxtKilos.Text == "" && TxtPrecioTotal.Text == "")
                {
                    TxtPrecio_x_Kilo.Text = "";
                    return;
                }

                double Precio = (double.Parse(TxtPrecioTotal.Text)) / (double.Parse(TxtKilos.Text));

                TxtPrecio_x_Kilo.Text = Precio.ToString();


            }
            catch
            {

            }
        }

        /// <summary>
        /// Litres are kilos divided by density/1000, rounded to three decimals; for example,
        /// density 850 and 1700 kilos give 2000.000. A density of 0 makes an infinite double, the
        /// decimal cast then throws, and the catch keeps the old text.
        /// </summary>
        private void CargaCantidadLitros(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (TxtKilos.Text == "")
                {
                
                    TxtLitros.Text = "";
                    return;
                }


                double D = (double.Parse(TxtDensidad.Text)) / 1000;
                decimal Litros = Decimal.Round((decimal)((double.Parse(TxtKilos.Text)) / D), 3);

                TxtLitros.Text = Litros.ToString();


            }
            catch
            {

            }
        }
        #endregion


        #region Acción al presionar el botón de la lupa
        private async void Button_BuscarChoferes(object sender, EventArgs e)
        {
            // The handler is subscribed before the push so it is in place when the search page is
            // popped; the handler removes itself afterwards.
            Application.Current.ModalPopping += HandleModalPopping;

            _myModalPage = new Frm_BUSCA_CHOFERES();

            await Application.Current.MainPage.Navigation.PushModalAsync(_myModalPage);

        }

        void HandleModalPopping(object sender, ModalPoppingEventArgs e)
        {
            // ModalPopping is raised for every modal in the application. Only the instance created
            // here is handled, and other pops leave the subscription in place.
            if (e.Modal == _myModalPage)
            {
                // Data stays null when the search page closes without a choice, and then the
                // driver field is left unchanged.
                if (_myModalPage.Data != null)
                {
                    Cls_Choferes Respuesta = _myModalPage.Data;
                    TxtChofer.Text = Respuesta.Nombre;
                }

                // Clearing the field and unsubscribing after the matching pop stops this handler
                // from reacting to later modals.
                _myModalPage = null;
                Application.Current.ModalPopping -= HandleModalPopping;
            }

        }


        #endregion
    }
}
