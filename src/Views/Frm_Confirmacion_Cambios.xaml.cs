/*
 * Confirms cylinder changes for a remittance. The user enters a route and queries the pending
 * change remittances from the remote database. Picking one loads its details and splits them into
 * one row per cylinder. Saving writes a validation header and one detail per row to the local
 * database, then tries a remote write, then resets the app to a new AppShell. The handlers are
 * linked only through ComboRemesascambios.SelectedItem and lsvDetalle.ItemsSource, so the save
 * reads whatever remittance and rows the selection step left on screen.
 */
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using DevExpress.XamarinForms.Editors;
using SQLite;
using Xamarin.CommunityToolkit.Extensions;
using TellaVik.Clases;
using Plugin.DeviceInfo;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_Confirmacion_Cambios : ContentPage
    {
        public Cls_Remesas_Cilindros Encabezado;

        /// <summary>
        /// Holds the remote details after a selection, then is overwritten in BTNGUARDA with the
        /// on-screen expanded rows.
        /// </summary>
        public List<Cls_Remesas_Cilindros_Detalle> ItemsDetalles { get; set; }
        /// <summary>
        /// Rebuilt from scratch on every save, so rows from an earlier save are never resent.
        /// </summary>
        public List<Cls_VALIDAR_CAMBIOS_DETALLES> ItemsDetallesCambiosValidos { get; set; }

        public List<Cls_Remesas_Cilindros> resultado;


        public Frm_Confirmacion_Cambios()
        {
            InitializeComponent();

        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

        }

        void btnGuardar(System.Object sender, System.EventArgs e)
        {


        }


        async void btnConsultarCambiosPendientes(System.Object sender, System.EventArgs e)
        {

            // Clears the combo and the list before the query, so a failed or offline query never
            // leaves an earlier remittance or its details on screen.
            ComboRemesascambios.ItemsSource = null;
            lsvDetalle.ItemsSource = null;
            cargando.IsVisible = true;

            // The remote query needs a network. With no internet a 10000 ms toast is shown, the
            // spinner is hidden, and the combo stays empty.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);
                cargando.IsVisible = false;
                return;
            }

            // The text of TxtRuta is passed unchanged as the route filter, so an empty box sends
            // an empty route.
            ComboRemesascambios.ItemsSource = DB_SQL.ObtenerEncabezadosRemesasCambios(TxtRuta.Text);

            cargando.IsVisible = false;

        }

        async void SelectRemesaCambios(System.Object sender, System.EventArgs e)
        {
            // Runs on each combo selection change, and SelectedItem is null when the combo is
            // cleared by a new query, which empties the list below.
            Cls_Remesas_Cilindros remesa = (Cls_Remesas_Cilindros)ComboRemesascambios.SelectedItem;

            if (remesa != null)
            {
                int IDREMESA = remesa.ID;
                ItemsDetalles = DB_SQL.ObtenerDetallesRemesasCambios(IDREMESA);
                List<Cls_Remesas_Cilindros_Detalle> lista = new List<Cls_Remesas_Cilindros_Detalle>();

                foreach (Cls_Remesas_Cilindros_Detalle cls_Detalles in ItemsDetalles)
                {
                    // A row with CantidadCilindros 3 becomes three rows of 1 each, so every
                    // cylinder can be marked on its own. Any count of 1 or less, including 0, is
                    // copied as a single row with its count unchanged. Each new row starts with
                    // ValidarCambio false.
                    if (cls_Detalles.CantidadCilindros > 1)
                    {
                        for (int i = 0; i < cls_Detalles.CantidadCilindros; i++)
                        {
                            lista.Add(new Cls_Remesas_Cilindros_Detalle
                            {
                                CantidadCilindros = 1,
                                CodigoRemesa = cls_Detalles.CodigoRemesa,
                                IdNubeEncabezado = cls_Detalles.IdNubeEncabezado,
                                Capacidad = cls_Detalles.Capacidad,
                                TipoCilindro = cls_Detalles.TipoCilindro,
                                ValidarCambio = false
                            }
                            );
                        }
                    }
                    else
                    {
                        lista.Add(new Cls_Remesas_Cilindros_Detalle
                        {
                            CantidadCilindros = cls_Detalles.CantidadCilindros,
                            CodigoRemesa = cls_Detalles.CodigoRemesa,
                            IdNubeEncabezado = cls_Detalles.IdNubeEncabezado,
                            Capacidad = cls_Detalles.Capacidad,
                            TipoCilindro = cls_Detalles.TipoCilindro,
                            ValidarCambio = false
                        }
                        );
                    }

                }

                // BTNGUARDA reads this same list back, so the ValidarCambio values the rows hold
                // at save time are the ones stored.
                lsvDetalle.ItemsSource = lista;

            }
            else
            {
                lsvDetalle.ItemsSource = null;
            }

        }

        void lsvDetalle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
           
        }



        async void BTNGUARDA(System.Object sender, System.EventArgs e)
        {
            // Disables the whole page so a save can't start twice; every exit path below sets
            // IsEnabled back to true.
            this.IsEnabled = false;

            Cls__VALIDAR_CAMBIOS validacion = new Cls__VALIDAR_CAMBIOS
            {

                UsuarioIntGrado = App.UsuarioActualApp.IDUSUARIOINTEGRADO,
                IdDispositivo = CrossDeviceInfo.Current.Id,
                Fecha = App.Database.GetAdjustedDateTime(),
                Procesado = false,
                Observaciones = TxtObservaciones.Text

            };

            Cls_Remesas_Cilindros remesa = (Cls_Remesas_Cilindros)ComboRemesascambios.SelectedItem;
            // A remittance must be selected. Without one nothing at all is written, not even the
            // header.
            if (remesa != null)
            {
                int IDREMESA = remesa.ID;
                validacion.IdNubeEncabezadoRemesa = IDREMESA;
                validacion.Ruta = remesa.Ruta;
            }
            else
            {
                await DisplayAlert("Alert", "Seleccionar Remesa", "OK");
                this.IsEnabled = true;
                return;
            }

            // GUARDAR ENCABEZADO DE CAMBIOS VALIDADOS

            await App.Database.Save_Validar_Cambios_Async(validacion);

            // The header is saved before the details are built. A later failure therefore leaves
            // the header in the local database without all of its details.
            ItemsDetalles = (List<Cls_Remesas_Cilindros_Detalle>)lsvDetalle.ItemsSource;
            ItemsDetallesCambiosValidos = new List<Cls_VALIDAR_CAMBIOS_DETALLES>();

            // SE ARMA EL CALSS     

            foreach (Cls_Remesas_Cilindros_Detalle cls_Detalles in ItemsDetalles)
            {
                // Each on-screen row becomes one detail, so a remittance line with 3 cylinders
                // yields three details of quantity 1. CodigoRemesa is not carried over.
                Cls_VALIDAR_CAMBIOS_DETALLES Cambios = new Cls_VALIDAR_CAMBIOS_DETALLES();

                Cambios.IdNubeEncabezadoRemesa = cls_Detalles.IdNubeEncabezado;
                Cambios.TipoCilindro = cls_Detalles.TipoCilindro;
                Cambios.Capacidad = cls_Detalles.Capacidad;
                Cambios.CantidadCilindros = cls_Detalles.CantidadCilindros;
                Cambios.ValidarCambio = cls_Detalles.ValidarCambio;

                // AGREGA UN CAMPO AL CLASS DE LISTA
                ItemsDetallesCambiosValidos.Add(Cambios);
            }

            // ACA SE GUARDAN EN DB SQL LOCAL        

            try
            {
                // Details are written one at a time; if one write throws, the rest are skipped and
                // the user is told, while the header saved above stays.
                foreach (Cls_VALIDAR_CAMBIOS_DETALLES Cambios in ItemsDetallesCambiosValidos)
                {
                    await App.Database.SaveDetallesValidarCambiosAsync(Cambios);
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", "Error al guardar los detalles: " + ex.Message, "OK");
                this.IsEnabled = true;
                return;
            }


            // ACA SE GUARDAN EN DB SQL NUBE.
            if(! await DB_SQL.Escribe_Cambios_Pendientes(mensaje))
            {
                // A failed remote write only shows a toast. The local records stay, and the flow
                // still goes on to the success message.
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);
            }

            await this.DisplayAlert("Alert", "El registro se guardo correctamente", "OK");
            this.IsEnabled = true;

            // Replaces the main page with a new AppShell, which discards this page and the
            // selection and rows it held.
            Application.Current.MainPage = new AppShell();

        }



    }
}
