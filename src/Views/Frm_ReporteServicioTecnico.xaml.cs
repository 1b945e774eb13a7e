/*
 * Collects a technical service report from the form, checks the required fields and stores the
 * report in the local database together with signature and photo attachments. It then sends
 * reports and attachments to the remote server and returns to the app shell. The save handler
 * reads every entry into a Cls_ReporteServicioTecnico, and only after saving it uses its ID to
 * link each Cls_Archivos_Adjuntos row. The Click handlers switch which checklist panel is visible,
 * and the chosen report type decides which group of switches is read into a comma-separated code
 * list. Client search runs as a modal page. Its result is read from the app-wide ModalPopping
 * event, which the page subscribes to just before pushing the modal and unsubscribes from once
 * that modal closes.
 */
using DevExpress.XamarinForms.DataGrid;
using DevExpress.XamarinForms.Editors;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TellaVik.Clases;
using TellaVik.Views;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TellaVik.Views

{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_ReporteServicioTecnico : ContentPage
    {
       
        System.Drawing.PointF[] points;
		private Frm_BUSCA_CLIENTES _myModalPage;
        private frmSeleccionarImagen _myModalPageFotos;
        /// <summary>
        /// Photos to attach to the report; the save handler walks this list after the two
        /// signatures, saving one attachment per item.
        /// </summary>
        public List<Cls_Lista_Imagenes> ItemsImagenes { get; set; }

		Cls_CLIENTES ClienteActual = new Cls_CLIENTES();

       public Frm_ReporteServicioTecnico()
        
         {
            InitializeComponent();

        }


        byte[] ByteImagen;

          /// <summary>
          /// Copies the stream from its current position to the end into a new array. The caller
          /// keeps ownership of the input stream, which is not disposed here; only the MemoryStream
          /// is.
          /// </summary>
          private byte[] GetImageBytes(Stream stream)
        {
            byte[] bytes;

            using (MemoryStream ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                bytes = ms.ToArray();
            }
            return bytes;
        }




        private async void BTNGUARDA(object sender, EventArgs e)
        {

            // The whole page is disabled while saving so a second tap can't start another save;
            // every early return below re-enables it before leaving.
            IsEnabled = false;

            // Takes the integrated user ID from the first stored user, so at least one user row
            // must exist locally before saving.
            List<Cls_USUARIO_SQLITE> usuarios = await App.Database.Get_USUARIO_SQLITE_Async();

            string ID = usuarios[0].IDUSUARIOINTEGRADO;


            Cls_ReporteServicioTecnico Detalle = new Cls_ReporteServicioTecnico();

            Detalle.IDUSUARIOINTEGRADO = ID;

            // Each required field is tested against null only, so an entry typed into and then
            // cleared to "" passes and is saved empty. The client name is taken without its own
            // check because the client search fills it together with the code.
            if (TxtCodigoCliente.Text != null)
            {
                Detalle.CodigoCliente = TxtCodigoCliente.Text;
                Detalle.NombreCliente = TxtCliente.Text;
            }
            else
            {
                await DisplayAlert("Alert", "Ingresar cliente", "OK");
                this.IsEnabled = true;
                return;
            }

            if ((TxtContacto.Text != null))
            {
                Detalle.Contacto = TxtContacto.Text;

            }
            else
            {
                await DisplayAlert("Alert", "Ingresar contacto", "OK");
                this.IsEnabled = true;
                return;
            }

            if ((TxtDireccion.Text != null))
            {
                Detalle.Direccion = TxtDireccion.Text;

            }
            else
            {
                await DisplayAlert("Alert", "Ingresar dirección", "OK");
                this.IsEnabled = true;
                return;
            }

            if ((TxtTelefono.Text != null))
            {
                Detalle.Telefono = TxtTelefono.Text;

            }
            else
            {
                await DisplayAlert("Alert", "Ingresar teléfono", "OK");
                this.IsEnabled = true;
                return;
            }

            if ((TxtCorreo.Text != null))
            {
                Detalle.Email = TxtCorreo.Text;
            }
            else
            {
                await DisplayAlert("Alert", "Ingresar correo electrónico", "OK");
                this.IsEnabled = true;
                return;
            }

            // Capacity is optional: a null entry is stored as null instead of raising an alert.
            if ((capacidad.Text != null))
            {
                Detalle.Capacidad = capacidad.Text;
            }
            else
            {
                Detalle.Capacidad = null;
            }




            if ((TxtObservaciones.Text != null))
            {
                Detalle.Observaciones = TxtObservaciones.Text;

            }
            else
            {
                await DisplayAlert("Alert", "Ingresar Observaciones", "OK");
                this.IsEnabled = true;
                return;
            }

            // A missing series selection is allowed; the report then gets a null series and tank
            // ID 0.
            var ModelSerie = (Cls_Registra_Tanque) ComboSerie.SelectedItem;
            if (ModelSerie != null)
            {
                Detalle.Serie = ModelSerie.SerieTanque;
                Detalle.Id_Tanque = ModelSerie.IdNube;
            }
            else
            {
                Detalle.Serie = null;
                Detalle.Id_Tanque = 0;
            }

            Detalle.BoletaGruaNO = TxtBoletaGrua.Text;
            Detalle.BoletaVisitaNO = TxtBoletaVisita.Text;


            // Arrival and departure keep only the time of day from their pickers and take the date
            // from the adjusted current time, so both strings share one date in "yyyy-MM-dd
            // HH:mm:ss" form; a picker set to 9:30 gives a time part of "09:30:00".
            var hoy = App.Database.GetAdjustedDateTime();

            var horaIngreso = FechaIngreso.Time.Value;
            var horaSalida = FechaSalida.Time.Value;

            string Fecha_Hora_Llegada = hoy.ToString("yyyy-MM-dd") + " " + horaIngreso.ToString("HH:mm:ss");
            string Fecha_Hora_Salida = hoy.ToString("yyyy-MM-dd") + " " + horaSalida.ToString("HH:mm:ss");

            Detalle.FechaHoy = App.Database.GetAdjustedDateTime();
            Detalle.Fecha_Hora_Llegada = Fecha_Hora_Llegada;
            Detalle.Fecha_Hora_Salida = Fecha_Hora_Salida;

            // Checklist codes accumulate here by prepending, so the result runs in reverse of
            // check order and ends with a comma: with Che112 and Che113 on, it goes null, then
            // "112,", then "113,112,". Concatenating null adds nothing, which is why the first
            // code needs no special case. The value stays null when no switch is on or the type is
            // none of 25, 26 or 27.
            string detalles = null;


            // The report type is required. Its Codigo is stored as text and then picks which group
            // of switches below is read. Each code is tested by its own if, and the inner
            // assignments store the same string already set here.
            var tipo = (Cls_Tipo_Reporte)(ComboReporte.SelectedItem);
            if (tipo == null)
            {
                await DisplayAlert("Alert", "Seleccionar tipo de reporte", "OK");
                this.IsEnabled = true;
                return;
            }
            Detalle.ID_Tipo_Visita = tipo.Codigo.ToString();

            // Only this group of switches is read for type 25; switches in the other groups are
            // ignored even if left toggled.
            if (tipo.Codigo == 25)
            {
                Detalle.ID_Tipo_Visita = "25";

                if (Che112.IsToggled == true)
                {
                    detalles = "112" + "," + detalles;
                }

                if (Che113.IsToggled == true)
                {
                    detalles = "113" + "," + detalles;
                }

                if (Che114.IsToggled == true)
                {
                    detalles = "114" + "," + detalles;
                }

                if (Che115.IsToggled == true)
                {
                    detalles = "115" + "," + detalles;
                }

                if (Che116.IsToggled == true)
                {
                    detalles = "116" + "," + detalles;
                }

                if (Che117.IsToggled == true)
                {
                    detalles = "117" + "," + detalles;
                }

                if (Che118.IsToggled == true)
                {
                    detalles = "118" + "," + detalles;
                }

                if (Che119.IsToggled == true)
                {
                    detalles = "119" + "," + detalles;
                }

                if (Che120.IsToggled == true)
                {
                    detalles = "120" + "," + detalles;
                }


                if (CheTuberiaColocadaSoportes.IsToggled == true)
                {
                    detalles = "29" + "," + detalles;
                }

                if (CheReguladoresCalibrados.IsToggled == true)
                {
                    detalles = "31" + "," + detalles;
                }

                if (CheRevisionUniones.IsToggled == true)
                {
                    detalles = "32" + "," + detalles;
                }

                if (CheRevisionFugas.IsToggled == true)
                {
                    detalles = "33" + "," + detalles;
                }

                if (ChePurga.IsToggled == true)
                {
                    detalles = "34" + "," + detalles;
                }

                if (CheEquipoFunciona.IsToggled == true)
                {
                    detalles = "35" + "," + detalles;
                }


            }

            // Type 26 reads its own group; the prepending rule gives, for example, "37,36," when
            // lavado and rotulación are both on.
            if (tipo.Codigo == 26)
            {
                Detalle.ID_Tipo_Visita = "26";

                if (CheLavadoTanque.IsToggled == true)
                {
                    detalles = "36" + "," + detalles;
                }

                if (CheRotulacion.IsToggled == true)
                {
                    detalles = "37" + "," + detalles;
                }

                if (ChePinturaTanque.IsToggled == true)
                {
                    detalles = "38" + "," + detalles;
                }

                if (Che121.IsToggled == true)
                {
                    detalles = "121" + "," + detalles;
                }

                if (Che122.IsToggled == true)
                {
                    detalles = "122" + "," + detalles;
                }

                if (Che123.IsToggled == true)
                {
                    detalles = "123" + "," + detalles;
                }

                if (Che124.IsToggled == true)
                {
                    detalles = "124" + "," + detalles;
                }

                if (Che125.IsToggled == true)
                {
                    detalles = "125" + "," + detalles;
                }

                if (CheCambioAccesorio.IsToggled == true)
                {
                    detalles = "40" + "," + detalles;
                }
            }

            // Type 27 reads the last group; with no switch on, detalles stays null for this type
            // too.
            if (tipo.Codigo == 27)
            {
                Detalle.ID_Tipo_Visita = "27";
                if (CheFugaPigtail.IsToggled == true)
                {
                    detalles = "41" + "," + detalles;
                }

                if (CheFugaAccesoriosTuberia.IsToggled == true)
                {
                    detalles = "42" + "," + detalles;
                }

                if (CheEquipoDanadoPresion.IsToggled == true)
                {
                    detalles = "43" + "," + detalles;
                }

                if (CheSobreCargaTanque.IsToggled == true)
                {
                    detalles = "44" + "," + detalles;
                }

                if (CheDanoRegulador.IsToggled == true)
                {
                    detalles = "45" + "," + detalles;
                }

                if (Che126.IsToggled == true)
                {
                    detalles = "126" + "," + detalles;
                }

                if (Che127.IsToggled == true)
                {
                    detalles = "127" + "," + detalles;
                }

                if (Che128.IsToggled == true)
                {
                    detalles = "128" + "," + detalles;
                }

                if (Che129.IsToggled == true)
                {
                    detalles = "129" + "," + detalles;
                }

                if (Che130.IsToggled == true)
                {
                    detalles = "130" + "," + detalles;
                }

                if (Che131.IsToggled == true)
                {
                    detalles = "131" + "," + detalles;
                }

                if (Che132.IsToggled == true)
                {
                    detalles = "132" + "," + detalles;
                }



            }


            // Only types 181, 182, 183 and 203 record a gas percentage; the other types leave
            // PorcentajeGas at its default. An empty field stores 0; other text is read in the
            // current culture's number format, and text that is not a number gets an alert.
            if (tipo.Codigo == 181)
            {
                Detalle.ID_Tipo_Visita = "181";
                if (!string.IsNullOrEmpty(TxtPorcentajeGas.Text))
                {
                    if (!float.TryParse(TxtPorcentajeGas.Text, out float gas)) { await DisplayAlert("Alert", "Ingresar porcentaje de gas", "OK"); this.IsEnabled = true; return; }
                    Detalle.PorcentajeGas = gas;

                }
                else
                {
                    Detalle.PorcentajeGas = 0;
                }
            }

            if (tipo.Codigo == 182)
            {
                Detalle.ID_Tipo_Visita = "182";
                if (!string.IsNullOrEmpty(TxtPorcentajeGas.Text))
                {
                    if (!float.TryParse(TxtPorcentajeGas.Text, out float gas)) { await DisplayAlert("Alert", "Ingresar porcentaje de gas", "OK"); this.IsEnabled = true; return; }
                    Detalle.PorcentajeGas = gas;

                }
                else
                {
                    Detalle.PorcentajeGas = 0;
                }
            }

            if (tipo.Codigo == 183)
            {
                Detalle.ID_Tipo_Visita = "183";
                if (!string.IsNullOrEmpty(TxtPorcentajeGas.Text))
                {
                    if (!float.TryParse(TxtPorcentajeGas.Text, out float gas)) { await DisplayAlert("Alert", "Ingresar porcentaje de gas", "OK"); this.IsEnabled = true; return; }
                    Detalle.PorcentajeGas = gas;

                }
                else
                {
                    Detalle.PorcentajeGas = 0;
                }
            }


            if (tipo.Codigo == 203)
            {
                Detalle.ID_Tipo_Visita = "203";
                if (!string.IsNullOrEmpty(TxtPorcentajeGas.Text))
                {
                    if (!float.TryParse(TxtPorcentajeGas.Text, out float gas)) { await DisplayAlert("Alert", "Ingresar porcentaje de gas", "OK"); this.IsEnabled = true; return; }
                    Detalle.PorcentajeGas = gas;

                }
                else
                {
                    Detalle.PorcentajeGas = 0;
                }
            }


            // Stored as built above: null, or codes separated by commas with a trailing comma.
            Detalle.ID_Tipos_Detalles = detalles;


            // Observations are overwritten with the accessory text, a comma and the observations
            // checked above; a null accessory field gives "," followed by the observations.
            Detalle.Observaciones = TxtAccesorio.Text + "," + TxtObservaciones.Text;




            // The report is saved before any attachment because each attachment copies Detalle.ID
            // after this call.
            await App.Database.SavReporteServicioTecnicoAsync(Detalle);

            
            // One attachment object is filled and saved in turn for the client signature, the
            // technician signature and each photo; each save passes its current field values.
            Cls_Archivos_Adjuntos DetalleImagen = new Cls_Archivos_Adjuntos();

            //AQUI LA FIRMA
            try
            {
                // The client's signature pad is rendered as PNG with black strokes on white at
                // scale 1. If rendering, copying or saving throws, the empty catch drops only this
                // attachment and saving continues.
                var image = await VBCliente.GetImageStreamAsync(SignaturePad.Forms.SignatureImageFormat.Png, Color.Black, Color.White, 1f, true, true);

                var newBytesImage = GetImageBytes(image);


                DetalleImagen.FileName = "Firma Cliente";
                DetalleImagen.Tipo = "Servicio_Tecnico";
                DetalleImagen.CodigoRegistroServicioTecnico = Detalle.ID;
                DetalleImagen.PROCESADO = false;
                DetalleImagen.Imagen = newBytesImage;

                await App.Database.SaveAdjuntoAsync(DetalleImagen);
            }
            catch { }
            try
            {
                // Same steps for the technician's pad; a failure here does not undo the client
                // signature already saved.
                var image2 = await VBTecnico.GetImageStreamAsync(SignaturePad.Forms.SignatureImageFormat.Png, Color.Black, Color.White, 1f, true, true);

                var newBytesImage2 = GetImageBytes(image2);



                DetalleImagen.FileName = "Firma Técnico";
                DetalleImagen.Tipo = "Servicio_Tecnico";
                DetalleImagen.CodigoRegistroServicioTecnico = Detalle.ID;
                DetalleImagen.PROCESADO = false;
                DetalleImagen.Imagen = newBytesImage2;

                await App.Database.SaveAdjuntoAsync(DetalleImagen);
            }
            catch { }
            // AQUI LAS IMAGENES

            try
            {
                // If ItemsImagenes is null or any save throws, the catch ends the loop; photos
                // after that point are not saved, while the report and signatures already stored
                // remain.
                foreach (var resultado in ItemsImagenes)
                {
               
                DetalleImagen.Imagen = resultado.Imagen ;
                DetalleImagen.FileName = "Imagen servicio técnico";
                DetalleImagen.Tipo = "Servicio_Tecnico";
                DetalleImagen.CodigoRegistroServicioTecnico = Detalle.ID;
                DetalleImagen.PROCESADO = false;

                await App.Database.SaveAdjuntoAsync(DetalleImagen);

                }

            }
            catch
            {
               
            }


            // Remote writes run after all local saves. When either returns false, a ten-second
            // toast warns of no connection, but the flow still reports success, since the rows are
            // already stored locally with PROCESADO false.
            if (!await DB_SQL.Escribe_Reporte_Servicio_Tecnico_SQL(mensaje))
            {
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);
            }

            if (!await DB_SQL.Escribe_Adjuntos_SQL(mensaje))
            {
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);
            }


            await DisplayAlert("Alert", "El registro se guardo correctamente", "OK");
            this.IsEnabled = true;

            // Replacing the main page with a new shell discards this form and everything entered
            // in it.
            Application.Current.MainPage = new AppShell();

        }



        /// <summary>
        /// Each of these handlers sets the four panels so that one is visible. They ignore e, so
        /// they do the same work when their control is unchecked as when it is checked.
        /// </summary>
        private void ClickInstalacion(object sender, CheckedChangedEventArgs e)
        {
           
            incidencia.IsVisible = false;
            mantenimiento.IsVisible = false;
            instalacion.IsVisible = true;
            Desinstalacion.IsVisible = false;
        }
        private void ClickMantenimiento(object sender, CheckedChangedEventArgs e)
        {
            
            incidencia.IsVisible = false;
            mantenimiento.IsVisible = true;
            instalacion.IsVisible = false;
            Desinstalacion.IsVisible = false;
        }
        private void ClickIncidencia(object sender, CheckedChangedEventArgs e)
        {

            
            incidencia.IsVisible = true;
            mantenimiento.IsVisible = false;
            instalacion.IsVisible = false;
            Desinstalacion.IsVisible = false;
        }

        private void ClickDesinstalacion(object sender, CheckedChangedEventArgs e)
        {
            incidencia.IsVisible = false;
            mantenimiento.IsVisible = false;
            instalacion.IsVisible = false;
            Desinstalacion.IsVisible = true;

        }

        /// <summary>
        /// Tank delivery shows the same panel as uninstallation.
        /// </summary>
        private void ClickEntregaTanque(object sender, CheckedChangedEventArgs e)
        {
            incidencia.IsVisible = false;
            mantenimiento.IsVisible = false;
            instalacion.IsVisible = false;
            Desinstalacion.IsVisible = true;
        }

        /// <summary>
        /// Tank transfer also shows the uninstallation panel.
        /// </summary>
        private void ClickTrasladoTanque(object sender, CheckedChangedEventArgs e)
        {
            incidencia.IsVisible = false;
            mantenimiento.IsVisible = false;
            instalacion.IsVisible = false;
            Desinstalacion.IsVisible = true;
        }


        /// <summary>
        /// This runs every time the page appears, including after a modal closes. Only the first
        /// time does it load the report types and set both times to the adjusted current time, so
        /// what was entered before a modal opened is kept.
        /// </summary>
        protected override async void OnAppearing()
        {
            if (ComboReporte.ItemsSource != null)
                return;

            ComboReporte.ItemsSource = await App.Database.GetTipoReportesAsync();
            FechaIngreso.Time = App.Database.GetAdjustedDateTime();
            FechaSalida.Time = App.Database.GetAdjustedDateTime();

        }

        /// <summary>
        /// Clears the series list and selection so that no series chosen earlier stays selected
        /// after the client changes.
        /// </summary>
        private async void Button_BuscarCliente(object sender, EventArgs e)
        {

            ComboSerie.ItemsSource = null;
            ComboSerie.SelectedItem = null;

            // Subscribing before the push ensures the handler is attached when the modal closes.
            // HandleModalPopping removes it, so each search adds one subscription and removes it
            // again.
            Application.Current.ModalPopping += HandleModalPopping;
            _myModalPage = new Frm_BUSCA_CLIENTES();
            await Application.Current.MainPage.Navigation.PushModalAsync(_myModalPage, true);


        }




        /// <summary>
        /// ModalPopping is raised for every modal in the app, so only the client search page is
        /// handled here. When Data is null, for example when it is closed without choosing a
        /// client, the client fields keep their previous values. Clearing the reference and
        /// unsubscribing afterwards keeps later modals from reaching this code.
        /// </summary>
        private void HandleModalPopping(object sender, ModalPoppingEventArgs e)
        {
            if (e.Modal == _myModalPage)
            {
                if (_myModalPage.Data !=null)
                {
                    Cls_CLIENTES data = _myModalPage.Data;
                    TxtCodigoCliente.Text = data.CODIGO;
                    TxtCliente.Text = data.NOMBRE;
                }

                _myModalPage = null;
                Application.Current.ModalPopping -= HandleModalPopping;
            }
        }

    }
}
