/*
 * Captures a cylinder remittance (remesa) header and its cylinder detail rows on a mobile form. It
 * stores them in the local database and then tries to send them on through DB_SQL. OnAppearing
 * fills the route and fleet pickers and loads the latest saved remesa into REMESA, whose HoraFecha
 * becomes part of every IdRemesa key built when saving. The detail list can be built by hand
 * through a popup, or loaded by the sync buttons from downloaded initial data, earlier revisions
 * or the per-day change lookup. ItemBorrar removes rows, and whatever lsvDetalle shows when
 * BTNGUARDA runs is what gets saved. Saving with movement index 1 also records a linked "Inicial"
 * remesa through BTNGUARDA_PARAMETROS_REMESA.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TellaVik.Clases;
using TellaVik.Controls;
using Xamarin.CommunityToolkit;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_Remesas_Cilindros : ContentPage
    {
        /// <summary>
        /// Working rows shown in lsvDetalle; the sync and per-day buttons replace the list
        /// outright, while GuardaDetalles appends to it.
        /// </summary>
        public List<Cls_Remesas_Cilindros_Detalle> ItemsDetalles { get; set; }
        /// <summary>
        /// Rows built from the downloaded initial data for the "Inicial" remesa; rebuilt on each
        /// call of BTNGUARDA_PARAMETROS_REMESA.
        /// </summary>
        public List<Cls_Remesas_Cilindros_Detalle> ItemsDetallesParametros { get; set; }
        /// <summary>
        /// Rows returned by the revisions lookup, merged into ItemsDetalles during a "Salida" sync.
        /// </summary>
        public List<Cls_Remesas_Cilindros_Detalle> ItemsRevisiones { get; set; }
        /// <summary>
        /// Latest saved remesa; stays a fresh instance if the database has none, and its HoraFecha
        /// is embedded in every IdRemesa built here.
        /// </summary>
        Cls_Remesas_Cilindros REMESA = new Cls_Remesas_Cilindros();
        public Frm_Remesas_Cilindros()
        {
            InitializeComponent();
            // Starts empty so GuardaDetalles can Add before any sync has replaced the list.
            ItemsDetalles = new List<Cls_Remesas_Cilindros_Detalle>();

        }
        /// <summary>
        /// Runs each time the page shows, so the pickers are reloaded and the date and time reset
        /// to App.Database's adjusted clock on every return; being async void, the page can render
        /// before these awaits finish.
        /// </summary>
        protected async override void OnAppearing()
        {
            EntradaSalida.IsEnabled = true;
            ComboRuta.ItemsSource = await App.Database.GetRUTASAsync();
            ComboFlota.ItemsSource = await App.Database.GetFLOTASAsync();
            dateFecha2.Date = App.Database.GetAdjustedDateTime();
            HORA2.Time = App.Database.GetAdjustedDateTime();
                // Default movement is the first entry; index 1 later triggers the Inicial record
                // and index 2 the Recarga key.
                EntradaSalida.SelectedIndex = 0;
                //SI EXITE REMESA
                var remesa = await App.Database.GetUltimaRemesa();
                // REMESA is replaced only when at least one remesa exists; remesa[0] is taken in
                // the order the query returns.
                if (remesa.Count() != 0)
                {
                    REMESA = remesa[0];
                }
         
        }
        /// <summary>
        /// Order matters here: build the header, validate fleet, route and movement, tag GPS, save
        /// the header locally, save each shown row under the header's ID, attempt the server send,
        /// optionally create the Inicial record, then confirm and replace the main page.
        /// </summary>
        private async void BTNGUARDA(object sender, EventArgs e)
        {
            // Disables the whole page to block repeated taps; every early return below re-enables
            // it.
            IsEnabled = false;

            Cls_Remesas_Cilindros Detalle = new Cls_Remesas_Cilindros();
            Detalle.Cerrado = false;
            Detalle.UsuarioIntGrado = App.UsuarioActualApp.IDUSUARIOINTEGRADO;
            var Fecha2 = dateFecha2.Date.Value;
            var Hora2 = HORA2.Time.Value;
            // For a picked time of 07:05:00 this yields "<yyyy-MM-dd> 07:05:00", the text
            // timestamp stored beside the DateTime in Fecha.
            var FechaHora = Fecha2.ToString("yyyy-MM-dd") + " " + Hora2.ToString("HH:mm:ss");
            Detalle.HoraFecha = FechaHora;
            Detalle.Fecha = dateFecha2.Date.Value;
            Detalle.Procesado = false;



            // Checks run fleet, then route, then movement type, so only the first missing choice
            // is reported.
            Cls_FLOTA ItemFlota = (Cls_FLOTA)ComboFlota.SelectedItem;
            if (ItemFlota != null)
            {
                Detalle.Nplaca = ItemFlota.PLACA;
                Detalle.CodigoPlaca = ItemFlota.CODIGO;
            }
            else
            {
                await DisplayAlert("Alert", "Seleccionar Flota", "OK");
                IsEnabled = true;
                return;
            }
            Cls_RUTAS VarRuta = (Cls_RUTAS)ComboRuta.SelectedItem;
            if (VarRuta != null)
            {
                Detalle.Ruta = VarRuta.CODIGORUTA;
            }
            else
            {
                await DisplayAlert("Alert", "Seleccionar Ruta", "OK");
                IsEnabled = true;
                return;
            }
            var VarSugerido = EntradaSalida.SelectedItem;
            if (VarSugerido == null)
            {
                await DisplayAlert("Alert", "Seleccionar Tipo Movimiento", "OK");
                IsEnabled = true;
                return;
            }
            Detalle.Tipo = VarSugerido.ToString();
            //Guardar IDRemesa               
            //Solo Cuando se obtienen Parametros IDRemesa=Null
            if (EntradaSalida.SelectedIndex == 1)
            {
                // Index 1 saves with no IdRemesa; the Inicial record created afterwards carries
                // the key instead.
                Detalle.IdRemesa = null;
            }
            else
                Detalle.IdRemesa = App.UsuarioActualApp.IDUSUARIOINTEGRADO + "|" + REMESA.HoraFecha + "|Llegada";

            // Overrides the Llegada key set just above, so index 0 ends as
            // "user|HoraFecha|Llegada" and index 2 as "user|HoraFecha|Recarga"; with user "U1" and
            // HoraFecha "T" the latter reads "U1|T|Recarga".
            if (EntradaSalida.SelectedIndex == 2)
            {
                Detalle.IdRemesa = App.UsuarioActualApp.IDUSUARIOINTEGRADO + "|" + REMESA.HoraFecha + "|Recarga";
            }
            // Para Obtener Ubicacion GPS PARA AUDITORIAS
            try
            {

                // Uses the cached fix first; a fresh Medium-accuracy request, capped at 30
                // seconds, is made only when there is none.
                var location = await Geolocation.GetLastKnownLocationAsync();
                if (location == null)
                {
                    location = await Geolocation.GetLocationAsync(new GeolocationRequest
                    {
                        /*Para Estar mas preciso se puede cambiar a Best ya que por eso le ponemos un tiempo de COnsulta de 30 segundos ya que este Best es mas preciso que High*/
                        DesiredAccuracy = GeolocationAccuracy.Medium,
                        Timeout = TimeSpan.FromSeconds(30)
                    });
                }

                if (location != null)
                {
                    // Latitude 10.5 and longitude -66.9 give "LAT: 10.5|LONGI: -66.9|g: 0"; the g
                    // part is always 0.
                    Detalle.GPS = $"LAT: {location.Latitude}" + "|" + $"LONGI: {location.Longitude}" + "|" + "g: " + 0;
                }
                else
                {
                    Detalle.GPS = "no GPS";
                }
            }
            // Catch one of the following exceptions:
            //   FeatureNotSupportedException
            //   FeatureNotEnabledException
            //   PermissionException
            catch (Exception)
            {
                // Unable to get location
            }

            // The header is saved whether or not location worked; when an exception is thrown, GPS
            // keeps its default instead of "no GPS".
            await App.Database.Save_Remesas_Async(Detalle);

            try
            {
                //PRISERO OBTENGO NUEVAMENTE DETALLES
                ItemsDetalles = (List<Cls_Remesas_Cilindros_Detalle>)(lsvDetalle.ItemsSource);
                // The rows saved are those bound to lsvDetalle; each is linked through Detalle.ID
                // as it reads after the header save, so that save must come first. On an exception
                // the header stays stored locally and the method returns before the server send.
                foreach (Cls_Remesas_Cilindros_Detalle itemdetalle in ItemsDetalles)
                {
                    itemdetalle.CodigoRemesa = Detalle.ID;
                    await App.Database.SaveDetallesRemesasAsync(itemdetalle);
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", "Error al guardar los detalles: " + ex.Message, "OK");
                IsEnabled = true;
                return;
            }
           
            // ENVIA REMESA A SERVIDOR 

            if (await DB_SQL.Escribe_Remesas(mensaje) == false)
            {
                // A false result only shows a 10-second toast; the flow continues and the local
                // records stay.
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);

              
            }


   

            //CREAR PARAMETROS REMESAS
            if(EntradaSalida.SelectedIndex == 1)
            {
                // Awaited, so the success alert and the switch to AppShell come only after the
                // Inicial record is downloaded, saved and sent.
                await BTNGUARDA_PARAMETROS_REMESA();
            }
            // Reached after the server attempt whatever its result, so the alert reflects the
            // local save.
            await DisplayAlert("Alert", "El registro se guardo correctamente", "OK");
            IsEnabled = true;


            // Replacing MainPage with a new AppShell discards this page and its unsaved list.
            App.Current.MainPage = new AppShell();
        }

        /// <summary>
        /// Builds an "Inicial" remesa with the same fleet, route and timestamp as the one just
        /// saved, then saves it. It downloads the route's initial data into the local table and
        /// turns each row into a detail line under the new header. It ends by sending the
        /// remittances again. It returns early, without raising, on a missing pick, a failed
        /// download or a detail save error.
        /// </summary>
        public async Task BTNGUARDA_PARAMETROS_REMESA()
        {
           

            Cls_Remesas_Cilindros Detalle = new Cls_Remesas_Cilindros();
            Detalle.Cerrado = false;
            Detalle.UsuarioIntGrado = App.UsuarioActualApp.IDUSUARIOINTEGRADO;
            var Fecha2 = dateFecha2.Date.Value;
            var Hora2 = HORA2.Time.Value;
            var FechaHora = Fecha2.ToString("yyyy-MM-dd") + " " + Hora2.ToString("HH:mm:ss");
            Detalle.HoraFecha = FechaHora;
            Detalle.Fecha = dateFecha2.Date.Value;
            Detalle.Procesado = false;
            Cls_FLOTA ItemFlota = (Cls_FLOTA)ComboFlota.SelectedItem;
            if (ItemFlota != null)
            {
                Detalle.Nplaca = ItemFlota.PLACA;
                Detalle.CodigoPlaca = ItemFlota.CODIGO;
            }
            else
            {
                await DisplayAlert("Alert", "Seleccionar Flota", "OK");
                IsEnabled = true;
                return;
            }
            Cls_RUTAS VarRuta = (Cls_RUTAS)ComboRuta.SelectedItem;
            if (VarRuta != null)
            {
                Detalle.Ruta = VarRuta.CODIGORUTA;
            }
            else
            {
                await DisplayAlert("Alert", "Seleccionar Ruta", "OK");
                IsEnabled = true;
                return;
            }

            // Type and key are fixed here regardless of the movement picker, for example
            // "U1|T|Inicial".
            Detalle.Tipo = "Inicial";
            Detalle.IdRemesa = App.UsuarioActualApp.IDUSUARIOINTEGRADO + "|" + REMESA.HoraFecha + "|Inicial";

            // Para Obtener Ubicacion GPS PARA AUDITORIAS
            try
            {

                var location = await Geolocation.GetLastKnownLocationAsync();
                if (location == null)
                {
                    location = await Geolocation.GetLocationAsync(new GeolocationRequest
                    {
                        /*Para Estar mas preciso se puede cambiar a Best ya que por eso le ponemos un tiempo de COnsulta de 30 segundos ya que este Best es mas preciso que High*/
                        DesiredAccuracy = GeolocationAccuracy.Medium,
                        Timeout = TimeSpan.FromSeconds(30)
                    });
                }

                if (location != null)
                {
                    Detalle.GPS = $"LAT: {location.Latitude}" + "|" + $"LONGI: {location.Longitude}" + "|" + "g: " + 0;
                }
                else
                {
                    Detalle.GPS = "no GPS";
                }
            }
            // Catch one of the following exceptions:
            //   FeatureNotSupportedException
            //   FeatureNotEnabledException
            //   PermissionException
            catch (Exception)
            {
                // Unable to get location
            }
            // The header is saved before the download, so a failed download below leaves an
            // Inicial header with no detail rows.
            await App.Database.Save_Remesas_Async(Detalle);
            //=====================Obtener INFO INICIAL =====================

            ItemsDetallesParametros = new List<Cls_Remesas_Cilindros_Detalle>();

            VarRuta = (Cls_RUTAS)ComboRuta.SelectedItem;
            string Ruta;
            if (VarRuta != null)
            {
                // This route code is what the download request uses.
                Ruta = VarRuta.CODIGORUTA;
            }
            else
            {
                await DisplayAlert("Alert", "Seleccionar Ruta", "OK");
                IsEnabled = true;
                return;
            }
            //DESCARGAR INFO INICIAL A BASE DE DATOS LOCAL
            IsEnabled = false;
            cargando.IsVisible = true;
            // The download fills the local info-inicial table read just below; on false the method
            // returns before any detail row is written.
            if (await DB_SQL.EscribeInfoInicialRemesaLite(mensaje, Ruta) == false)
            {
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);
                cargando.IsVisible = false;
                return;
            }

            List<Cls__INFO_INICIAL_REMESAS> listaLite = await App.Database.GetListaInfo_Inicial_RemesasAsync();
            // INICIA PARAMETROS 

            foreach (Cls__INFO_INICIAL_REMESAS item in listaLite)
            {
                // Only Capacidad, TipoCilindro, StatusCilindro and CantidadCilindros are copied;
                // Equivalencia is left unset on these rows.
                Cls_Remesas_Cilindros_Detalle itemlist = new Cls_Remesas_Cilindros_Detalle() { Capacidad = item.Capacidad, TipoCilindro = item.TipoCilindro, StatusCilindro = item.StatusCilindro, CantidadCilindros = item.CantidadCilindros };
                ItemsDetallesParametros.Add(itemlist);
            }
            //FINALIZA PARAMETROS


            //AQUI GUARDO DETALLES

            try
            {
                //Foreach para detalle Traer si existe Info Inicial en parametros para descarga
                foreach (Cls_Remesas_Cilindros_Detalle itemdetalle in ItemsDetallesParametros)
                {
                    // Links each row to the Inicial header saved above, not to the header from
                    // BTNGUARDA.
                    itemdetalle.CodigoRemesa = Detalle.ID;
                    await App.Database.SaveDetallesRemesasAsync(itemdetalle);
                }

                //FIN DETALLE
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", "Error al guardar los detalles: " + ex.Message, "OK");
                cargando.IsVisible = false;
                return;
            }

                // ENVIA REMESA A SERVIDOR 

            if (await DB_SQL.Escribe_Remesas(mensaje) == false)
            {
                // Failure only shows a toast; BTNGUARDA then still shows its success alert.
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);


            }
        }
        /// <summary>
        /// Adds one row through the popup. ItemsSource is cleared first and reassigned at the end
        /// because List&lt;T&gt; raises no change notifications, so the ListView redraws only on a
        /// new assignment.
        /// </summary>
        private async void GuardaDetalles(object sender, EventArgs e)
        {
            try
            {
                lsvDetalle.ItemsSource = null;
                Cls_Remesas_Cilindros_Detalle itemlista = new Cls_Remesas_Cilindros_Detalle();
                //REALIZA ESTE PROCESO PARA AGREGAR LA FILA 
                // If the popup is closed without a result, Detalle is null. The property reads
                // then throw, the catch skips the Add, and the list is shown unchanged.
                Cls_Remesas_Cilindros_Detalle Detalle = (Cls_Remesas_Cilindros_Detalle)await Navigation.ShowPopupAsync(new PopUp_Agregar_Remesa()); 
                itemlista.CantidadCilindros = Detalle.CantidadCilindros;
                itemlista.TipoCilindro = Detalle.TipoCilindro;
                itemlista.StatusCilindro = Detalle.StatusCilindro;
                itemlista.Capacidad = Detalle.Capacidad;
                itemlista.Equivalencia = Detalle.Equivalencia;
                // Appends to whichever list is current, including one loaded by a sync button.
                ItemsDetalles.Add(itemlista);
            }
            catch
            {

            }

            lsvDetalle.ItemsSource = ItemsDetalles;

        }
        private void ComboComentarioSelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void lsvDetalle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
        }
        /// <summary>
        /// Swipe delete: the row comes from the SwipeItem's BindingContext, and resetting
        /// ItemsSource forces the redraw, as in GuardaDetalles.
        /// </summary>
        void ItemBorrar(object sender, EventArgs e)
        {
            var item = (Cls_Remesas_Cilindros_Detalle)((SwipeItem)sender).BindingContext;
            ItemsDetalles.Remove(item);
            lsvDetalle.ItemsSource = null;
            lsvDetalle.ItemsSource = ItemsDetalles;
        }
        /// <summary>
        /// Asks first, then acts on the picker's text, not its index. "Salida" rebuilds the list
        /// from downloaded initial data plus earlier revisions. "Llegada" replaces it with the
        /// route's changes for the picked date.
        /// </summary>
        private async void BtnListaInfoInicialRemesa(object sender, EventArgs e)
        {

            if (await DisplayAlert("Pregunta?", "Desea sincronizar la Lista de Cilindros", "si", "No"))
            {
                var VarSugerido = EntradaSalida.SelectedItem;
                if (VarSugerido.ToString() == "Salida")
                {

                    // Starts a new list, dropping any rows added by hand before the sync.
                    ItemsDetalles = new List<Cls_Remesas_Cilindros_Detalle>();
               


                Cls_RUTAS ItemRuta = (Cls_RUTAS)ComboRuta.SelectedItem;
                string VarRuta;
                if (ItemRuta != null)
                {
                    VarRuta = ItemRuta.CODIGORUTA;
                }
                else
                {
                    await DisplayAlert("Alert", "Seleccionar Ruta", "OK");
                    IsEnabled = true;
                    return;
                }

                //DESCARGAR INFO INICIAL A BASE DE DATOS LOCAL
                IsEnabled = false;
                cargando.IsVisible = true;
                // On false the overlay is hidden and the page re-enabled; lsvDetalle still shows
                // the previous list object, not the new empty one.
                if (await DB_SQL.EscribeInfoInicialRemesaLite(mensaje, VarRuta) == false)
                {
                    await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);
                    cargando.IsVisible = false;
                    IsEnabled = true;
                    return;
                }

                List<Cls__INFO_INICIAL_REMESAS> listaLite = await App.Database.GetListaInfo_Inicial_RemesasAsync();
                // INICIA PARAMETROS
                   

                    foreach (Cls__INFO_INICIAL_REMESAS item in listaLite)
                {
                    Cls_Remesas_Cilindros_Detalle itemlist = new Cls_Remesas_Cilindros_Detalle()
                    { Capacidad = item.Capacidad, TipoCilindro = item.TipoCilindro, StatusCilindro = item.StatusCilindro, CantidadCilindros = item.CantidadCilindros };
                    ItemsDetalles.Add(itemlist);
                }
                //FINALIZA PARAMETROS
                // TRAER ADEMAS DE ESO LOS CILINDROS VACIOS O D DEVOLUCION Q NO HAN REGRESADO 
                ItemsRevisiones = DB_SQL.Obtener_Revisones_Malos_Recargas_Anteriores(VarRuta, App.UsuarioActualApp.IDUSUARIOINTEGRADO);
                    // CONVIERTO LAS REVISIONES EN RECARGAS DE LO CONTRARIO SI SON  LLENOS SALDRA MAL 
                    foreach (Cls_Remesas_Cilindros_Detalle item in ItemsRevisiones)
                {
                    // Revision rows typed "Recarga" are marked "Lleno" before merging; other
                    // revision rows keep their own status.
                    if (item.TipoCilindro == "Recarga")
                    {
                        item.StatusCilindro = "Lleno";
                    }
                    ItemsDetalles.Add(item);
                }
                //AGREGO LOS DF DE INFO INICIAL Y LOS OTROS
              lsvDetalle.ItemsSource = ItemsDetalles;
                cargando.IsVisible = false;

            }
            // Checked after the Salida block, still inside the confirmed branch; the lookup's list
            // replaces ItemsDetalles outright.
            if (VarSugerido.ToString() == "Llegada")
                {
                    string Ruta;
                    Cls_RUTAS ItemRuta = (Cls_RUTAS)ComboRuta.SelectedItem;
                    if (ItemRuta != null)
                    {
                        Ruta = ItemRuta.CODIGORUTA;
                    }
                    else
                    {
                        await DisplayAlert("Alert", "Seleccionar Ruta", "OK");
                        IsEnabled = true;
                        return;
                    }
                   
                    DateTime Fecha = dateFecha2.Date.Value;
                    //CARGAR ITEMS
                    ItemsDetalles = DB_SQL.ObtenerDetallesCambiosRemesa(Ruta, Fecha);
                    lsvDetalle.ItemsSource = ItemsDetalles;
                }
            }
            else
            {
                // Declining only hides the overlay and leaves the list unchanged.
                cargando.IsVisible = false;
            }
            // Re-enables the page on each path that reaches the end.
            IsEnabled = true;

        }
        /// <summary>
        /// Loads the route's changes for the picked date without asking, the same lookup the
        /// Llegada sync uses, and replaces any rows already in the list.
        /// </summary>
        private async void BtnListaCambiosPorDia(object sender, EventArgs e)
        {
            string Ruta;
            Cls_RUTAS ItemRuta = (Cls_RUTAS)ComboRuta.SelectedItem;
            if (ItemRuta != null)
            {
                Ruta = ItemRuta.CODIGORUTA;
            }
            else
            {
                await DisplayAlert("Alert", "Seleccionar Ruta", "OK");
                IsEnabled = true;
                return;
            }
            DateTime Fecha = dateFecha2.Date.Value;
            //CARGAR ITEMS
            ItemsDetalles = DB_SQL.ObtenerDetallesCambiosRemesa(Ruta, Fecha);
            lsvDetalle.ItemsSource = ItemsDetalles;
        }
    }
}
