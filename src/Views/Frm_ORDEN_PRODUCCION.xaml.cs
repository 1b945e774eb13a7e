/*
 * Captures a production order. It loads the source warehouses and trailers, lets the user build a
 * list of cylinder detail rows, and saves the order header followed by its detail rows. Rows come
 * either from a popup or from a remittance fetched from the server, which brings its stored
 * details plus any pending changes. ItemsDetalles is the shared list bound to lsvDetalle. Every
 * add, remove or edit rebinds it and calls CalculaLitros, which writes the sum of Equivalencia
 * into the liters field. BTNGUARDA validates the form, stores the header locally, stores each row
 * with the header's id, tries the server write and returns to the shell.
 */
using System;
using System.Collections.Generic;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using System.Data.SqlClient;
using TellaVik.Clases;
using Plugin.DeviceInfo;
using Xamarin.CommunityToolkit.UI.Views;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_ORDEN_PRODUCCION : ContentPage
    {

        /// <summary>
        /// Rows shown in lsvDetalle and summed for the liters total. Selecting a remittance
        /// replaces this list, and saving reassigns it from the view's ItemsSource.
        /// </summary>
        public List<Cls_Orden_Produccion_Detalles> ItemsDetalles { get; set; }
        
        public List<Cls_Orden_Produccion_Detalles> ItemsDetalles2 { get; set; }

        /// <summary>
        /// Pending change rows for the selected remittance. They are appended to ItemsDetalles
        /// rather than shown on their own.
        /// </summary>
        public List<Cls_Orden_Produccion_Detalles> ItemsDetallesCambios { get; set; }

        
        public Frm_ORDEN_PRODUCCION()
        {
            InitializeComponent();
            // Starting with an empty list lets GuardaDetalles add rows and CalculaLitros sum them
            // before any remittance is loaded.
            ItemsDetalles = new List<Cls_Orden_Produccion_Detalles>();
        }
        
        protected async override void OnAppearing()
        {
            ComboCisternaOrigen.ItemsSource = await App.Database.Get_Bodegas_Principales_Async();
            ComboCarreta.ItemsSource = await App.Database.Get_Bodegas_Carretas_Async();
            dateFecha2.Date = App.Database.GetAdjustedDateTime();
            HORA2.Time = App.Database.GetAdjustedDateTime();
            TxtEncargado.Text = App.UsuarioActualApp.nombre;

        }

        private async void BTNGUARDA(System.Object sender, System.EventArgs e)
        {
            // Disabling the page blocks repeated taps while the awaits run. Each early return and
            // the final step turn it back on.
            this.IsEnabled = false;
            Cls_ORDEN_PRODUCCION Detalle = new Cls_ORDEN_PRODUCCION();

            Detalle.UsuarioIntGrado = App.UsuarioActualApp.IDUSUARIOINTEGRADO;
            Detalle.IdDispositivo = CrossDeviceInfo.Current.Id;

            if (TxtEncargado.Text == "")
            {
                await DisplayAlert("Alert", "Debe ingresar al Encargado.", "OK");
                this.IsEnabled = true;
                return;
            }
            Detalle.Encargado = TxtEncargado.Text;

            DateTime fechaMasActual = dateFecha2.Date.Value;
            DateTime horaMasActual = HORA2.Time.Value;
            // Joins the picked day and time into one text, year-month-day then hour:minute:second.
            var fechaHora = fechaMasActual.ToString("yyyy-MM-dd") + " " + horaMasActual.ToString("HH:mm:ss");
            Detalle.HoraFecha = fechaHora;
            Detalle.Fecha = dateFecha2.Date.Value;
            Detalle.Procesado = false;


            Cls_Remesas_Cilindros remesa = (Cls_Remesas_Cilindros)ComboRemesascambios.SelectedItem;
            if (remesa != null)
            {
                Detalle.IdNubeEncabezadoRemesa = remesa.ID;
            }


            Cls_lista_Bodegas cisterna = (Cls_lista_Bodegas)ComboCisternaOrigen.SelectedItem;
            if (cisterna != null)
            {
                Detalle.NombreOrigen = cisterna.Nombre;
                Detalle.CodigoOrigen = cisterna.CodigoCisterna;
            }
            else
            {
                await DisplayAlert("Alert", "Seleccionar Bodega de origen", "OK");
                this.IsEnabled = true;
                return;
            }


            // TxtLitros is normally filled by CalculaLitros but can also be typed in. Text that
            // does not parse stops the save before anything is stored.
            if (!float.TryParse(TxtLitros.Text, out float litros))
            {
                await DisplayAlert("Alert", "Debe ingresar la cantidad de litros.", "OK");
                this.IsEnabled = true;
                return;
            }
            Detalle.Cantidad_Litros = litros;


            var tipoD = DestinoFinal.SelectedItem;
            if (tipoD == null)
            {
                await DisplayAlert("Alert", "Seleccionar destino final", "OK");
                this.IsEnabled = true;
                return;
            }
            Detalle.DestinoFinal = tipoD.ToString();

            // A route is stored as free text and is not checked. A trailer destination, by
            // contrast, requires a selected trailer.
            if (tipoD.ToString() == "Ruta")
            {
                Detalle.Ruta = TxtRuta.Text;
            }
            if (tipoD.ToString() == "Carreta/Piso")
            {
                Cls_lista_Bodegas carreta = (Cls_lista_Bodegas)ComboCarreta.SelectedItem;
                if (carreta != null)
                {
                    Detalle.NombreCarreta = carreta.Nombre;
                    Detalle.CodigoCarreta = carreta.CodigoCisterna;
                }
                else
                {
                    await DisplayAlert("Alert", "Seleccionar carreta destino", "OK");
                    this.IsEnabled = true;
                    return;
                }
            }

            Detalle.Observaciones = TxtObservaciones.Text;

            // The header is saved before the details. If a detail save fails below, the header
            // stays stored.
            await App.Database.Save_Orden_Produccion_Async(Detalle);

            //Guardar Detalles
            try
            {
                // Reads the rows back from the list view. If nothing is bound there, the loop
                // throws and the catch shows the error alert.
                ItemsDetalles = (List<Cls_Orden_Produccion_Detalles>)lsvDetalle.ItemsSource;

                foreach (Cls_Orden_Produccion_Detalles d in ItemsDetalles)
                {
                    // Uses Detalle.ID as read after the header save, so each row points to that
                    // header. Every saved row is marked as full.
                    d.CodigoOrden = Detalle.ID;
                    d.StatusCilindro = "Lleno";
                    await App.Database.SaveDetallesOrdenProduccionAsync(d);
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", "Error al guardar los detalles: " + ex.Message, "OK");
                this.IsEnabled = true;
                return;
            }


            // A false result only shows a toast. The local save still counts as done and the user
            // is sent on.
            if (await DB_SQL.Escribe_Orden_Produccion(mensaje) == false)
            {
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);
            }

            await DisplayAlert("Alert", "El registro se guardo correctamente", "OK");
            this.IsEnabled = true;
            // Replacing the main page with a new shell discards this form and all its state.
            Application.Current.MainPage = new AppShell();
        }


        private async void GuardaDetalles(System.Object sender, System.EventArgs e)
        {
            try
            {

                // Unbinding first forces the list view to redraw when the same List instance is
                // bound again, because List<T> sends no change notices.
                lsvDetalle.ItemsSource = null;

                Cls_Orden_Produccion_Detalles nueva = new Cls_Orden_Produccion_Detalles();


                //Agregar cilindros con popup
                Cls_Orden_Produccion_Detalles p = (Cls_Orden_Produccion_Detalles) await Navigation.ShowPopupAsync(new PopUp_Agregar_Cilindros_Detalles());

                // If the popup gives back no object, reading p throws. The empty catch then leaves
                // the list unchanged, and it is still rebound below.
                nueva.CantidadCilindros = p.CantidadCilindros;
                nueva.TipoCilindro = p.TipoCilindro;
                nueva.StatusCilindro = p.StatusCilindro;
                nueva.Capacidad = p.Capacidad;
                // The row's equivalence scales with its cylinder count. For example, 3 cylinders
                // with an equivalence of 20 each give 60.
                nueva.Equivalencia = p.CantidadCilindros * p.Equivalencia;
                nueva.Color = "Blue";

                ItemsDetalles.Add(nueva);
            }
            catch { }
           
            lsvDetalle.ItemsSource = ItemsDetalles;

            CalculaLitros();
        }

        private void lsvDetalle_ItemSelected(System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
        }


        /// <summary>
        /// Adds up Equivalencia over every row. An empty list yields 0. The result overwrites
        /// whatever the user typed in TxtLitros.
        /// </summary>
        public void CalculaLitros()
        {
            double litros = 0;

            foreach (Cls_Orden_Produccion_Detalles c in ItemsDetalles)
            {
                litros = litros + c.Equivalencia;
            }
            TxtLitros.Text = litros.ToString();
        }

        private void ItemBorrar(object sender, EventArgs e)
        {
            var swipeItem = (SwipeItem)sender;
            // The swipe item's binding context is the row it belongs to, so that exact instance is
            // removed from the list.
            Cls_Orden_Produccion_Detalles detalle = (Cls_Orden_Produccion_Detalles)swipeItem.BindingContext;


            ItemsDetalles.Remove(detalle);

            // Rebinds the list because List<T> does not notify the view of the removal.
            lsvDetalle.ItemsSource = null;
            lsvDetalle.ItemsSource = ItemsDetalles;

            CalculaLitros();

        }

        /// <summary>
        /// Only the control for the chosen destination is shown, either the trailer picker or the
        /// route text box.
        /// </summary>
        private void SelectDestinoFinal(System.Object sender, System.EventArgs e)
        {
            var tipoD = DestinoFinal.SelectedItem;

            if (tipoD.ToString() == "Ruta")

            {
                ComboCarreta.IsVisible = false;
                TxtRuta.IsVisible = true;
            }
            if (tipoD.ToString() == "Carreta/Piso")
            {

                ComboCarreta.IsVisible = true;
                TxtRuta.IsVisible = false;
            }

        }

        private async void btnConsultarCambiosOrdenesPendientes(System.Object sender, System.EventArgs e)
        {
            // Clears the remittance choices and the rows before querying, so stale data is not
            // shown while loading or after a failed check.
            ComboRemesascambios.ItemsSource = null;
            lsvDetalle.ItemsSource = null;

            cargando.IsVisible = true;

            // Without internet access the server query is skipped and the loading indicator is
            // hidden again.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);
                cargando.IsVisible = false;
                return;
            }

            ComboRemesascambios.ItemsSource = DB_SQL.ObtenerEncabezadosRemesasOrdenProduccion(TxtRutaFiltro.Text);
            cargando.IsVisible = false;
        }

        private async void SelectRemesaCambios(object sender, EventArgs e)
        {

            Cls_Remesas_Cilindros remesa = (Cls_Remesas_Cilindros)ComboRemesascambios.SelectedItem;
            if (remesa != null)
            {
                int IdRemesa = remesa.ID;

                // Selecting a remittance replaces the whole row list, dropping any rows added by
                // hand. Its pending change rows are then appended after the stored ones.
                ItemsDetalles = DB_SQL.ObtenerDetallesOrdeProduccion(IdRemesa);
                ItemsDetallesCambios = DB_SQL.ObtenerCambiosPendientes_ID_Remesa(IdRemesa);

                foreach (Cls_Orden_Produccion_Detalles p in ItemsDetallesCambios)
                {
                    ItemsDetalles.Add(p);
                }

                lsvDetalle.ItemsSource = ItemsDetalles;
                CalculaLitros();
            }
        }

        private void LlenaLitros(System.Object sender, System.EventArgs e)
        {
            var boton = (Button)sender;
            Cls_Orden_Produccion_Detalles detalle = (Cls_Orden_Produccion_Detalles)boton.BindingContext;

            // Per-cylinder value from the row's kilos, rounded to four decimals after multiplying
            // by the count. For example, kilos of 10.8 give 20 per cylinder, and 5 cylinders give
            // 100.
            double calculoLitrosRemesa = detalle.Kilos / 0.54;
            int numeroDecimales = 4; // Puedes ajustar esto al número deseado de decimales
            calculoLitrosRemesa = Math.Round(detalle.CantidadCilindros * calculoLitrosRemesa, numeroDecimales);
            detalle.Equivalencia = calculoLitrosRemesa;

            // Rebinds and recalculates so the edited row's value and the liters total refresh
            // together.
            lsvDetalle.ItemsSource = null;
            lsvDetalle.ItemsSource = ItemsDetalles;          

            CalculaLitros();
        }
    }
}
