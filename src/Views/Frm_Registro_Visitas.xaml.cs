/*
 * Collects a site-visit record for a client (contact data, tank, site checks, work types,
 * signatures, photos and materials) and saves it locally before sending it through DB_SQL. Three
 * helper pages are opened modally for client search, materials and photos. Each button handler
 * subscribes to Application.Current.ModalPopping before pushing its page, and the matching handler
 * copies the page's result into this form and then unsubscribes. BTNGUARDA validates the numeric
 * fields and builds a Cls_Visitas_ERP. It then adds a GPS reading, stores the visit, its materials
 * and its attachments keyed by the visit's ID, calls the two send methods and finally replaces the
 * main page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TellaVik.Clases;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_Registro_Visitas : ContentPage
    {
        /// <summary>
        /// Client search page that is open now; HandleModalPopping clears it when that page pops.
        /// </summary>
        Frm_BUSCA_CLIENTES _myModalPage;
        /// <summary>
        /// Materials page that is open now; its Data replaces ItemsDetalles when it pops.
        /// </summary>
        Frm_Lista_Detalles_Materiales _myModalPageMateriales;
        /// <summary>
        /// Single-image picker that HandleFotoModalPopping compares against the page being popped.
        /// </summary>
        frmSeleccionarImagen _myModalPageFoto;
        /// <summary>
        /// Multi-photo page that BtnGuardaFoto opens; its ItemsImagenes list replaces this page's
        /// list on pop.
        /// </summary>
        frmSeleccionarImagen _myModalPageFotos;
        /// <summary>
        /// Photos saved as "Imagen Visita" attachments by BTNGUARDA; stays null until the photo
        /// page returns a list.
        /// </summary>
        public List<Cls_Lista_Imagenes> ItemsImagenes { get; set; }

       
        /// <summary>
        /// Bytes of the image chosen on the single-image picker.
        /// </summary>
        byte[] ByteImagen;

        public Frm_Registro_Visitas()
        {
            InitializeComponent();
        }

        //Imagen

        private byte[] GetImageBytes(Stream stream)
        {
            // Copies the stream from its current position to the end into memory and returns a new
            // array; the input stream is not disposed here.
            byte[] bytes;
            using (var memoryStream = new MemoryStream())
            {
                stream.CopyTo(memoryStream);
                bytes = memoryStream.ToArray();
            }
            return bytes;
        }

        /// <summary>
        /// Materials saved under the visit's ID; set only by HandleModalPoppingMateriales.
        /// </summary>
        public List<Cls_Materiales> ItemsDetalles { get; set; }

        private void ClickRadioOtros(object sender, CheckedChangedEventArgs e)
        {
            // TxtOtros is shown only while the otros option is checked.
            if(otros.IsChecked==false)
            {
                 TxtOtros.IsVisible = false;
            }
            else
            {
                TxtOtros.IsVisible = true;
                
            }
        }


        protected override async void OnAppearing()
        {
            // Hides the "other" text box each time the page appears, whatever otros is set to.
            TxtOtros.IsVisible = false;
        }

        private void ClickRadio(object sender, CheckedChangedEventArgs e)
        {
        }

        private async void BtnGuardaFoto(object sender, EventArgs e)
        {
            // Subscribed before the push so the handler sees this page being popped; the handler
            // unsubscribes itself.
            Application.Current.ModalPopping += HandleModalPoppingFotos;
            // The current list, null at first, is handed to the picker so earlier photos can be
            // edited.
            _myModalPageFotos = new frmSeleccionarImagen(ItemsImagenes);
            await Application.Current.MainPage.Navigation.PushModalAsync(_myModalPageFotos);
        }

        private void HandleFotoModalPopping(object sender, ModalPoppingEventArgs e)
        {
            // ModalPopping fires for every modal in the app, so only the picker held in
            // _myModalPageFoto is handled.
            if (e.Modal == _myModalPageFoto)
            {
                if (_myModalPageFoto.ImagenDevolver != null)
                {
                    ImagenResultado = _myModalPageFoto.ImagenDevolver;
                    ByteImagen = _myModalPageFoto.ByteImagen;
                }

                // Dropping the reference and unsubscribing makes the next popped modal pass
                // through untouched.
                _myModalPageFoto = null;
                Application.Current.ModalPopping -= HandleFotoModalPopping;
            }
        }
        async void BTNGUARDA(System.Object sender, System.EventArgs e)
        {


            // Blocks repeat taps while the awaits below run; every early return re-enables the
            // page.
            this.IsEnabled = false;

            Cls_Visitas_ERP Detalle = new Cls_Visitas_ERP();
            Detalle.UsuarioIntGrado = App.UsuarioActualApp.IDUSUARIOINTEGRADO;
            Detalle.NombreCliente = TxtCliente.Text;
            Detalle.IdCliente = TxtCodigoCliente.Text;
            Detalle.Contacto = TxtContacto.Text;
            Detalle.Telefono = TxtTelefono.Text;
            Detalle.Email = TxtCorreo.Text;
            Detalle.Fecha = App.Database.GetAdjustedDateTime();
            Detalle.Direccion = TxtDireccion.Text;
            Detalle.duracion_Aproximada = TxtDuracion.Text;
            Detalle.Observaciones = TxtObservaciones.Text;
            Detalle.EstadoActualInstalacion = TxtEstadoActual.Text;
            Detalle.Requerimientos = TxtRequerimientos.Text;
            Detalle.HorarioTrabajo =TxtHorario.Text;

            // Empty or null capacity becomes 0; a tank chosen below overrides this value anyway.
            if (string.IsNullOrEmpty(capacidad.Text)) { Detalle.Capacidad_Tanque = 0; }
            else
            {
                // Read in the current culture; non-numeric text is refused with an alert.
                if (!Decimal.TryParse(capacidad.Text, out decimal litros))
                {
                    await DisplayAlert("Alert", "Debe ingresar la capacidad del tanque.", "OK");
                    this.IsEnabled = true;
                    return;
                }
                Detalle.Capacidad_Tanque = litros;
            }

            Detalle.ConsumoBTU = TxtConsumoBTU.Text;
            Detalle.TipoEquipos = TxtTipoEquipos.Text;

            // Only an empty string maps to zero here; other text that is not a number gets an alert.
            if (TxtCilindrosDe.Text == "")
            {
                Detalle.Cilindros_Libras =0;
            }
            else
            {
                if (!Decimal.TryParse(TxtCilindrosDe.Text, out decimal libras))
                {
                    await DisplayAlert("Alert", "Debe ingresar los cilindros de (libras).", "OK");
                    this.IsEnabled = true;
                    return;
                }
                Detalle.Cilindros_Libras = libras;
            }
            Cls_Registra_Tanque tanque = (Cls_Registra_Tanque)ComboSerie.SelectedItem;
            if (tanque != null)
            {
                
                Detalle.Serie_Tanque = tanque.SerieTanque;
                Detalle.ID_Tanque = tanque.IdNube;
                // A selected tank's litres replace any capacity typed into the text box.
                Detalle.Capacidad_Tanque = tanque.CapacidadLitros;


            }
            else
            {
                Detalle.Serie_Tanque = null;
                // With no tank chosen, the ID is 0 and the typed capacity stays.
                Detalle.ID_Tanque = 0;
            }


            try
            {
                // The cached fix is tried first; a fresh fix at medium accuracy, waiting up to 30
                // seconds, is only requested when none is cached.
                var location = await Geolocation.GetLastKnownLocationAsync();

                if (location == null)
                {
                    location = await Geolocation.GetLocationAsync(new GeolocationRequest
                    {
                        DesiredAccuracy = GeolocationAccuracy.Medium,
                        Timeout = TimeSpan.FromSeconds(30)
                    });
                }

                if (location != null)
                {
                    // For example, latitude 1.5 and longitude -2.25 give "LAT: 1.5|LONGI: -2.25|g:
                    // 0".
                    Detalle.GPS = $"LAT: {location.Latitude}|LONGI: {location.Longitude}|g: 0";
                }
                else
                {

                    Detalle.GPS = "no GPS";
                }
            }
            catch (Exception ex)
            {
            }

            // Each toggled site check prepends its code; concatenating null yields "", so toggling
            // the first and third gives "87,85,", with the last toggled code first and a trailing
            // comma.
            string CHE = null;
            if (CheDistaciasMinimas.IsToggled) { CHE = "85" + ","+ CHE; }
            if (CheEspacioPrevisto.IsToggled) { CHE = "86"+","+ CHE; }
            if (CheExisteLosaConcreto.IsToggled) { CHE = "87" + "," + CHE; }
            if (CheLugarApto.IsToggled) { CHE = "88"+ ","+ CHE; }
            if (CheDistanciaTanque.IsToggled) { CHE = "89"+ ","+ CHE; }

            Detalle.ID_Caracteristicas_Lugar = CHE;

            string trabajo = null;

            // Work codes are built the same way as CHE; otros contributes 95.
            if (CheColocacion.IsChecked) { trabajo = "90"+","+ trabajo; }
            if (CheInsTuberia.IsChecked) { trabajo = "91"+ ","+ trabajo; }
            if (CheModificacionTuberia.IsChecked) { trabajo = "92"+ ","+ trabajo; }
            if (cheInsElectrica.IsChecked) { trabajo = "93"+ ","+ trabajo; }
            if (CheCambioTanque.IsChecked) { trabajo = "94"+ ","+ trabajo; }
            if (otros.IsChecked) { trabajo = "95"+ ","+ trabajo; }

            // At least one work type is required; this check runs before anything is stored, so a
            // refusal saves nothing.
            if (trabajo == null) { await DisplayAlert("Alert", "Debe ingresar el trabajo a realizar.", "OK");

                this.IsEnabled = true;
                return;
            }

            Detalle.ID_Trabajo_Realizar = trabajo;

            // Materials and attachments below are keyed by Detalle.ID as read after this save.
            await App.Database.Save_VISITAS_ERP_Async(Detalle);


            try
            {
                // If ItemsDetalles is null the loop throws and the empty catch skips all
                // materials.
                foreach (var a in ItemsDetalles)
                {
                    a.ID_Visita = Detalle.ID;

                    await App.Database.SaveMaterialesAsync(a);
                }
            }

            catch { }

            Cls_Archivos_Adjuntos DetalleImagen = new Cls_Archivos_Adjuntos();

           


            try
            {

                // Renders the client's signature as PNG, black on white; any exception skips this
                // attachment.
                var stream = await VBCliente.GetImageStreamAsync(SignaturePad.Forms.SignatureImageFormat.Png, Color.Black, Color.White, 1, true, true);
                var result = GetImageBytes(stream);
                DetalleImagen.FileName = "Firma Cliente";
                DetalleImagen.Tipo = "Vista_ERP";
                DetalleImagen.CodigoRegistro = Detalle.ID;
                DetalleImagen.PROCESADO = false;
                DetalleImagen.Imagen = result;
                await App.Database.SaveAdjuntoAsync(DetalleImagen);
            }

            catch { }

            try
            {

                // Same rendering for the technician's signature, stored as "Firma Técnico".
                var stream = await VBTecnico.GetImageStreamAsync(SignaturePad.Forms.SignatureImageFormat.Png, Color.Black, Color.White, 1, true, true);
                var result = GetImageBytes(stream);
                DetalleImagen.FileName = "Firma Técnico";
                DetalleImagen.Tipo = "Vista_ERP";
                DetalleImagen.CodigoRegistro = Detalle.ID;
                DetalleImagen.PROCESADO = false;
                DetalleImagen.Imagen = result;
                await App.Database.SaveAdjuntoAsync(DetalleImagen);
            }

            catch { }


            try
            {
                // Each photo is stored as an "Imagen Visita" attachment; with a null list the loop
                // throws and no photos are stored.
                foreach (var a in ItemsImagenes)
                {
                    DetalleImagen.Imagen = a.Imagen;
                    DetalleImagen.FileName = "Imagen Visita";
                    DetalleImagen.Tipo = "Vista_ERP";
                    DetalleImagen.CodigoRegistro = Detalle.ID;
                    DetalleImagen.PROCESADO = false;
                    await App.Database.SaveAdjuntoAsync(DetalleImagen);
                }
            }
            catch { }


            // Sending is attempted after the local save; on failure a 10-second toast is shown and
            // the flow continues, so the visit stays stored locally.
            var visitaEnviada = await DB_SQL.Escribe_VistaERP_SQL(mensaje);
            if (visitaEnviada != true)
            {
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);
            }

            // Attachments are sent separately and fail the same way without stopping the flow.
            var adjuntosEnviados = await DB_SQL.Escribe_Adjuntos_SQL(mensaje);
            if (adjuntosEnviados != true)
            {
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);
            }

            await DisplayAlert("Alert", "El registro se guardo correctamente", "OK");

            this.IsEnabled = true;
            // Replacing MainPage with a new shell discards this form and its entered data.
            Application.Current.MainPage = new AppShell();



        }

        private async void BtnBuscaMaterial(object sender, EventArgs e)
        {

            // extra for knowing when the modal is popped
            Application.Current.ModalPopping += HandleModalPoppingMateriales;
            // The current list is passed in so the materials page can show what is already chosen.
            _myModalPageMateriales = new Frm_Lista_Detalles_Materiales(ItemsDetalles);
            await Application.Current.MainPage.Navigation.PushModalAsync(_myModalPageMateriales);

        }

        private async void Button_BuscarCliente(object sender, EventArgs e)
        {
            // extra for knowing when the modal is popped
            Application.Current.ModalPopping += HandleModalPopping;
            // A fresh search page is created for each search.
            _myModalPage = new Frm_BUSCA_CLIENTES();
            await Application.Current.MainPage.Navigation.PushModalAsync(_myModalPage);
        }

        private void HandleModalPopping(object sender, ModalPoppingEventArgs e)
        {
            // could use any page here

            if (e.Modal == _myModalPage)
            {

                // Data is null when the search page closes without a choice, leaving the client
                // fields unchanged.
                if (_myModalPage.Data != null)
                {
                    Cls_CLIENTES item = _myModalPage.Data;
                    // Setting the client code may trigger LlenaCodigo, which reloads the tank
                    // series.
                    TxtCodigoCliente.Text = item.CODIGO;
                    TxtCliente.Text = item.NOMBRE;
                }
                _myModalPage = null;
                Application.Current.ModalPopping -= HandleModalPopping;
            }

        }

        private void HandleModalPoppingMateriales(object sender, ModalPoppingEventArgs e)
        {
            if (e.Modal == _myModalPageMateriales)
            {
                // A null result keeps the previous materials list.
                if (_myModalPageMateriales.Data != null)
                {
                    ItemsDetalles = _myModalPageMateriales.Data;
                }

                _myModalPageMateriales = null;
                Application.Current.ModalPopping -= HandleModalPoppingMateriales;
            }
        }


        private void HandleModalPoppingFotos(object sender, ModalPoppingEventArgs e)
        {
            // could use any page here

            if (e.Modal == _myModalPageFotos)
            {

                // A null list keeps the photos that were already chosen.
                if (_myModalPageFotos.ItemsImagenes != null)
                {
                    ItemsImagenes = _myModalPageFotos.ItemsImagenes;
                }
                _myModalPageFotos = null;
                Application.Current.ModalPopping -= HandleModalPoppingFotos;
            }

        }


        private async void LlenaCodigo(object sender, TextChangedEventArgs e)
        {

            // Reloads the tank series for the current client code, so ComboSerie offers only that
            // client's tanks.
            ComboSerie.ItemsSource = await App.Database.GetSeriesTanquesAsync(TxtCodigoCliente.Text);
        }

        private void IngresaCapacidad(object sender, EventArgs e)
        {
            
            Cls_Registra_Tanque tanque = (Cls_Registra_Tanque)ComboSerie.SelectedItem;
            if (tanque != null)
            {

                // Shows the selected tank's litres in the capacity box.
                capacidad.Text= tanque.CapacidadLitros.ToString();
                return;

            }

            // Clears the capacity when no tank is selected.
            capacidad.Text = null;

        }

        private void MuestraOtros(object sender, CheckedChangedEventArgs e)
        {
        }

    }
}
