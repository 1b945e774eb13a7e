/*
 * Records a transfer of gas cylinders from an origin warehouse to a route or a cart/floor
 * destination. Cylinder lines come either one at a time from a popup or in bulk from a transfer or
 * production order picked in a modal page. The modal hands back a type and an id through TxtTipo
 * and TxtIdNube, and LlenaLista loads the lines for them. All paths share ItemsDetalles, which is
 * rebound to lsvDetalle and summed into TxtLitros. Saving validates the header, stores it locally,
 * stores each line under the header's ID, sends the transfer to the SQL side, and marks any
 * imported source record.
 */
using System;
using System.Collections.Generic;
using TellaVik.Clases;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Plugin.DeviceInfo;
using TellaVik.Controls;
using System.Linq;
using DevExpress.XamarinForms.Editors;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_TRASLADO_CILINDROS : ContentPage
    {
        /// <summary>
        /// Working set of cylinder lines shown in lsvDetalle and summed by CalculaLitros.
        /// LlenaLista replaces the whole list, so other handlers must read the property each time
        /// rather than keep a reference.
        /// </summary>
        public List<Cls_Orden_Produccion_Detalles> ItemsDetalles { get; set; }
        /// <summary>
        /// Built only inside BTNGUARDA, as copies of ItemsDetalles in the shape the local database
        /// saves.
        /// </summary>
        public List<Cls_TRASLADO_DE_CILINDROS_DETALLES> ItemsDetallesTraslado { get; set; }
        public Frm_TRASLADO_CILINDROS()
        {
            InitializeComponent();
            ItemsDetalles = new List<Cls_Orden_Produccion_Detalles>();
        }

        protected override async void OnAppearing()
        {
            // Only the first appearance fills the form; returning from the import modal keeps it.
            if (ComboOrigen.ItemsSource != null)
                return;
            ComboCarreta.ItemsSource = await App.Database.Get_Bodegas_Carretas_Async();
            ComboOrigen.ItemsSource = await App.Database.Get_Bodegas_Carretas_Async();
            // Date and time start from the same adjusted clock; BTNGUARDA joins them again into
            // HoraFecha.
            dateFecha2.Date = App.Database.GetAdjustedDateTime();
            HORA2.Time = App.Database.GetAdjustedDateTime();
            TxtEncargado.Text = App.UsuarioActualApp.nombre;
        }
        private async void GuardaDetalles(object sender, EventArgs e)
        {
            try
            {
                // The list does not notify the view of changes, so ItemsSource is cleared here and
                // reassigned after the add to force a redraw.
                lsvDetalle.ItemsSource = null;
                Cls_Orden_Produccion_Detalles nueva = new Cls_Orden_Produccion_Detalles();
                // If the popup closes without returning a line, deta is null and reading it
                // throws. The empty catch swallows that, nothing is added, and the list is still
                // rebound and totalled.
                Cls_Orden_Produccion_Detalles deta = (Cls_Orden_Produccion_Detalles)await this.Navigation.ShowPopupAsync(new PopUp_Agregar_Cilindros_Detalles());

                nueva.CantidadCilindros = deta.CantidadCilindros;
                nueva.TipoCilindro = deta.TipoCilindro;
                nueva.StatusCilindro = deta.StatusCilindro;
                nueva.Capacidad = deta.Capacidad;
                // Stores the line total rather than the per-cylinder value: 4 cylinders at 2.5
                // each gives 10. CalculaLitros can then just add the lines.
                nueva.Equivalencia = (deta.Equivalencia * deta.CantidadCilindros);
                nueva.Color = "Navy";
                ItemsDetalles.Add(nueva);
            }
            catch
            { }
            lsvDetalle.ItemsSource = ItemsDetalles;
            CalculaLitros();
        }
        private async void lsvDetalle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

        }
        private void ItemBorrar(object sender, EventArgs e)
        {
            // The swipe item's BindingContext is the row's line; Remove takes out the first entry
            // that matches it.
            Cls_Orden_Produccion_Detalles item = (Cls_Orden_Produccion_Detalles)((SwipeItem)sender).BindingContext;
            ItemsDetalles.Remove(item);
            lsvDetalle.ItemsSource = null;
            lsvDetalle.ItemsSource = ItemsDetalles;
            CalculaLitros();
        }
        /// <summary>
        /// Lines of 10 and 6.5 give "16.5"; an empty list gives "0". After this runs, TxtLitros is
        /// never empty.
        /// </summary>
        public void CalculaLitros()
        {
            double cantLitros = 0;
            foreach (var it in ItemsDetalles)
            {
                cantLitros = cantLitros + it.Equivalencia;
            }
            TxtLitros.Text = cantLitros.ToString();
        }
        private async void BTNGUARDA(object sender, EventArgs e)
        {
            // Disabling the page blocks a second save while this one awaits, and every early
            // return re-enables it.
            IsEnabled = false;
            Cls_TRASLADO_DE_CILINDROS Detalle = new Cls_TRASLADO_DE_CILINDROS();
            Detalle.UsuarioIntGrado = App.UsuarioActualApp.IDUSUARIOINTEGRADO;
            Detalle.IdDispositivo = CrossDeviceInfo.Current.Id;
            // Validar que el entry no esté vacío
            if (TxtEncargado.Text == "")
            {
                await DisplayAlert("Alert", "Debe ingresar al Encargado.", "OK");
                IsEnabled = true;
                return;
            }
            Detalle.Encargado = TxtEncargado.Text;
            DateTime FECHA = (DateTime)dateFecha2.Date;
            DateTime Hora = (DateTime)HORA2.Time;
            // HoraFecha is text in the form "yyyy-MM-dd HH:mm:ss", with the day from the date
            // editor and the clock from the time editor. Fecha keeps the date value itself.
            string horaFechaCombinada = FECHA.ToString("yyyy-MM-dd") + " " + Hora.ToString("HH:mm:ss");
            Detalle.HoraFecha = horaFechaCombinada;
            Detalle.Fecha = (DateTime)dateFecha2.Date;
            Detalle.Procesado = false;

            Cls_lista_Bodegas bod = (Cls_lista_Bodegas)ComboOrigen.SelectedItem;
            if (bod != null)
            {
                Detalle.NombreOrigen = bod.Nombre;
                Detalle.CodigoOrigen = bod.CodigoCisterna;
            }
            else
            {
                await DisplayAlert("Alert", "Seleccionar Bodega de origen", "OK");
                IsEnabled = true;
                return;
            }
            if (string.IsNullOrEmpty(TxtLitros.Text))
            {
                await DisplayAlert("Alert", "Debe ingresar la cantidad de litros.", "OK");
                IsEnabled = true;
                return;
            }
            // Parses with the current culture, the same culture CalculaLitros used to format the
            // text.
            Detalle.Cantidad_Litros = float.Parse(TxtLitros.Text);


            var selectedValue = DestinoFinal.SelectedItem;
            if (selectedValue == null)
            {
                await DisplayAlert("Alert", "Seleccionar destino final", "OK");
                IsEnabled = true;
                return;
            }
            Detalle.DestinoFinal = selectedValue.ToString();
            // Only "Ruta" fills Ruta, and only "Carreta/Piso" requires the destination cart. Any
            // other value skips both.
            if (selectedValue.ToString() == "Ruta") { Detalle.Ruta = TxtRuta.Text; }
            if (selectedValue.ToString() == "Carreta/Piso")
            {
                Cls_lista_Bodegas bodDes = (Cls_lista_Bodegas)ComboCarreta.SelectedItem;
                if (bodDes != null)
                {
                    Detalle.NombreDestino = bodDes.Nombre;
                    Detalle.CodigoDestino = bodDes.CodigoCisterna;
                }
                else
                {
                    await DisplayAlert("Alert", "Seleccionar carreta destino", "OK");
                    IsEnabled = true;
                    return;
                }
            }

            Detalle.Observaciones = TxtObservaciones.Text;


            // The header is saved before its lines because each line takes Detalle.ID as its
            // CodigoTraslado in the loop below.
            await App.Database.Save_Traslado_Cilindros_Async(Detalle);
            try
            {
                ItemsDetallesTraslado = new List<Cls_TRASLADO_DE_CILINDROS_DETALLES>();
                foreach (var item in ItemsDetalles)
                {
                    Cls_TRASLADO_DE_CILINDROS_DETALLES p = new Cls_TRASLADO_DE_CILINDROS_DETALLES
                    {
                        Capacidad = item.Capacidad,
                        CantidadCilindros = item.CantidadCilindros,
                        StatusCilindro = item.StatusCilindro,
                        Equivalencia = item.Equivalencia,
                        TipoCilindro = item.TipoCilindro,
                    };
                    ItemsDetallesTraslado.Add(p);
                }
                foreach (var it in ItemsDetallesTraslado)
                {
                    it.CodigoTraslado = Detalle.ID;
                    // Every saved line is marked "Lleno", whatever status the popup or the import
                    // gave it.
                    it.StatusCilindro = "Lleno";
                    await App.Database.SaveDetallesTrasladoCilindrosAsync(it);
                }
            }
            catch (Exception ex)
            {
                // A failure here leaves the header and any lines already written in the local
                // database. The page is re-enabled and nothing is sent or marked.
                await DisplayAlert("Alert", "Error al guardar los detalles: " + ex.Message, "OK");
                this.IsEnabled = true;
                return;
            }

            // Enviar traslado a la base de datos sql
            if (await TellaVik.Clases.DB_SQL.Escribe_Traslados_Cilindros(mensaje) == false)
            {
                // A failed send only shows a ten-second toast; the save goes on and the local
                // record stays.
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);
            }

            // These two fields hold values only after a pick in the modal. When set, the source
            // record is marked imported with the user's name and the adjusted time, using the id
            // parsed from TxtIdNube.
            if (TxtTipo.Text != null)
            {
                if (TxtTipo.Text == "Traslado de cilindros")
                {
                    TellaVik.Clases.DB_SQL.ActualizarTrasladoImportado(App.UsuarioActualApp.nombre + " " + App.Database.GetAdjustedDateTime().ToString(), int.Parse(TxtIdNube.Text));
                }
                if (TxtTipo.Text == "Orden de producción")
                {
                    TellaVik.Clases.DB_SQL.ActualizarOrdeProduccionImportado(App.UsuarioActualApp.nombre + " " + App.Database.GetAdjustedDateTime().ToString(), int.Parse(TxtIdNube.Text));
                }
            }
            await DisplayAlert("Alert", "El registro se guardo correctamente", "OK");
            IsEnabled = true;
            // Replacing MainPage with a new shell drops this page and its navigation stack, so the
            // form starts fresh next time.
            Application.Current.MainPage = new AppShell();
        }
        /// <summary>
        /// Only the two known values toggle between the cart picker and the route entry.
        /// </summary>
        private void SelectDestinoFinal(object sender, EventArgs e)
        {
            var selectedValue = DestinoFinal.SelectedItem;
            if (selectedValue.ToString() == "Ruta")
            {
                ComboCarreta.IsVisible = false;
                TxtRuta.IsVisible = true;
            }
            if (selectedValue.ToString() == "Carreta/Piso")
            {
                ComboCarreta.IsVisible = true;
                TxtRuta.IsVisible = false;
            }
        }
        /// <summary>
        /// Kept so HandleModalPopping can tell this modal apart from any other modal closing in the
        /// app.
        /// </summary>
        private Frm_Sugerir_Traslado_Orden_Produccion _myModalPage;

        /// <summary>
        /// Clears the carrier fields first, then subscribes to the app-wide ModalPopping event
        /// before pushing the modal.
        /// </summary>
        private async void BuscaTrasladoOrden(object sender, EventArgs e)
        {
            TxtIdNube.Text = "";
            TxtTipo.Text = "";
            Application.Current.ModalPopping += HandleModalPopping;
            _myModalPage = new Frm_Sugerir_Traslado_Orden_Produccion();
            await Application.Current.MainPage.Navigation.PushModalAsync(_myModalPage);
        }
        private void HandleModalPopping(object sender, ModalPoppingEventArgs e)
        {
            // When other modals close, this handler does nothing and stays subscribed.
            if (e.Modal == _myModalPage)
            {
                // Modal is closing,
                // Process retrieved data,
                if (_myModalPage.Data != null)
                {
                    Cls_ORDEN_PRODUCCION t = _myModalPage.Data;
                    // TxtTipo is set before TxtIdNube, so code that reacts to the id changing
                    // already sees the new type.
                    TxtTipo.Text = t.Sugerido;
                    TxtIdNube.Text = t.IdNubeEncabezadoRemesa.ToString();
                }

                // Unsubscribe from the event to avoid memory leaks
                _myModalPage = null;
                Application.Current.ModalPopping -= HandleModalPopping;
            }
        }

        /// <summary>
        /// Starts from a fresh list each time. An empty id returns early without running
        /// CalculaLitros, so TxtLitros keeps its previous total. An unknown type leaves the list
        /// empty and the total at "0".
        /// </summary>
        private async void LlenaLista(object sender, TextChangedEventArgs e)
        {
            ItemsDetalles = new List<Cls_Orden_Produccion_Detalles>();
            lsvDetalle.ItemsSource = null;
            if (TxtIdNube.Text == "") { return; }
            int ID = int.Parse(TxtIdNube.Text);
            if (TxtTipo.Text == "Traslado de cilindros")
            {
                ItemsDetalles = TellaVik.Clases.DB_SQL.Obtener_Traslados_Para_TrasladoCilindros(ID);
                lsvDetalle.ItemsSource = ItemsDetalles;
            }
            if (TxtTipo.Text == "Orden de producción")
            {
                ItemsDetalles = TellaVik.Clases.DB_SQL.Obtener_OrdeProduccion_Para_TrasladoCilindros(ID);
                lsvDetalle.ItemsSource = ItemsDetalles;
            }
            CalculaLitros();
        }
    }
}
