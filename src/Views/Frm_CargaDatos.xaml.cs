/*
 * Pulls reference catalogs from a remote database into the local store, pushes locally recorded
 * operations back to it, and shows the device's current GPS position. The constructor fills a
 * label with the app version and, when a user is signed in, their session ID, company label and
 * printer. Both sync handlers ask for confirmation, disable the page and show the loading
 * indicator, then await DB_SQL methods one after another, passing the shared mensaje control to
 * each. The first call of each handler also serves as the connectivity check, and a false result
 * skips every later call. Both handlers end by hiding the indicator and re-enabling the page.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.ExceptionServices;
using TellaVik.Clases;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_CargaDatos : ContentPage
    {
        public Frm_CargaDatos()
        {
            InitializeComponent();

            // VersionTracking reports the version of the installed app build, so the label always
            // matches what is running.
            string version = VersionTracking.CurrentVersion;

            Version.Text = "ZenletixApp Versión: " + version + " Nornetra Software";

            // Without a signed-in user, the label holds only the version line.
            if (App.UsuarioActualApp != null)
            {
                String VarCompañia = "";

                // Codes "00" and "01" give the same label, and every other value, including null
                // or empty, gets the second label.
                if (App.UsuarioActualApp.Compania == "00"){ VarCompañia = "Privetix";}
                else if (App.UsuarioActualApp.Compania == "01") { VarCompañia = "Privetix"; }
                else {VarCompañia = "Gardatra";}


                // Adds the session ID, company label and printer on separate lines below the
                // version.
                Version.Text = Version.Text + "\n" +   "Sesión: " + App.UsuarioActualApp.CEDULA + "\n" + "Compañia: " + VarCompañia + "\n" + "Impresora: " + App.UsuarioActualApp.IMPRESORA;
            }
        }

  
        /// <summary>
        /// Downloads catalogs after confirmation, loading them in the fixed order below.
        /// </summary>
        async void btnCargaDatos(object sender, EventArgs e)
        {
            var answer = await DisplayAlert("Pregunta?", "Desea sincronizar los Catalogos", "si", "No");

            if (answer == true)
            {

                // Disabling the whole page blocks further taps while the downloads run, and each
                // path through this method re-enables it.
                this.IsEnabled = false;
                cargando.IsVisible = true;
               
                // The users table is written first because its result is the online test: on false
                // the handler restores the page and returns before any other catalog is touched.
                var Internet = await DB_SQL.EscribeUSUARIOSLite(mensaje);
                if(Internet == false)
                {
                    await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);
                    cargando.IsVisible = false;
                    this.IsEnabled = true;
                    return;
                }

                // Each write is awaited before the next starts, so the catalogs load strictly in
                // this order.
                await DB_SQL.EscribeCediLite(mensaje);                
                await DB_SQL.EscribeTipoTrabajoLite(mensaje);
                await DB_SQL.EscribeMaterialesLite(mensaje);
                await DB_SQL.EscribeCapacidadesLite(mensaje);
                await DB_SQL.Escribe_Tipos_remesas_Lite(mensaje);               
                await DB_SQL.Escribe_Tipos_reporte_Lite(mensaje);
                await DB_SQL.Escribe_Bodegas_Destino_Lite(mensaje);              
                await DB_SQL.EscribeCombustiblesLite(mensaje);
                await DB_SQL.EscribeProveedoresLite(mensaje);
                await DB_SQL.EscribeTipoCargaGraneleraVrsFact(mensaje);

                // The route and fleet downloads need the user's integrated ID and ID number. These
                // are read from the users table that was just written, and index 0 expects at
                // least one stored row.
                List<Cls_USUARIO_SQLITE> VarUSUARIO = await App.Database.Get_USUARIO_SQLITE_Async();


                String VarIDUSUARIOINTEGRADO = VarUSUARIO[0].IDUSUARIOINTEGRADO;
                String VarCeduda = VarUSUARIO[0].CEDULA;

                // The routes are requested by integrated ID, while the fleets are requested by ID
                // number.
                await DB_SQL.EscribeRutaLite(mensaje, VarIDUSUARIOINTEGRADO);              
                await DB_SQL.EscribeFlotasLite(mensaje,VarCeduda);
                await DB_SQL.EscribeListasBodegasLite(mensaje);
                await DB_SQL.EscribeListasBodegasFlotasLite(mensaje);
                await DB_SQL.EscribeTodasFlotasLite(mensaje);                
                await DB_SQL.EscribeChoferesLite(mensaje);
                
             
                String VarVersion = VersionTracking.CurrentVersion;                

                // Queries the local database using the running app version.
                var version = await App.Database.version(VarVersion);
                var respVERSION = version.Count();

                cargando.IsVisible = false;

            }
            else
            {
                // On "No" nothing is synced and only the indicator is hidden.
                cargando.IsVisible = false;
            }


            this.IsEnabled = true;

        }

        /// <summary>
        /// Uploads pending local records in a fixed sequence after confirmation.
        /// </summary>
        async void btnEnviarDatos(object sender, EventArgs e)
        {

            var answer = await DisplayAlert("Pregunta?", "Desea Enviar datos ", "si", "No");

            if (answer == true)
            {

                cargando.IsVisible = true;
                this.IsEnabled = false;
              
                // The initial-info upload goes first and its result is the connectivity test.
                var Internet = await DB_SQL.Escribe_Info_Inicial_SQL(mensaje);

                // With no connection a toast is shown and no further uploads happen. Control then
                // falls through to re-enable the page below instead of returning early.
                if (Internet == false)
                {
                    await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);
                    cargando.IsVisible = false;
                }
                else
                {
              

                    // Each record type is sent in turn, and each call waits for the previous one
                    // to finish.
                    await DB_SQL.Escribe_Compras_Recope(mensaje);
                    await DB_SQL.Escribe_Visita_Asesora_SQL(mensaje);
                    await DB_SQL.Escribe_Visitas_ERP_SQL(mensaje);
                    await DB_SQL.Escribe_Reporte_Servicio_Tecnico_SQL(mensaje);                  
                    await DB_SQL.Escribe_DESCARGA(mensaje);

                    await DB_SQL.Escribe_Cargas_SQL(mensaje);
                    await DB_SQL.Escribe_Solicitud_Mantenimiento_Correctivo_SQL(mensaje);
                    await DB_SQL.Escribe_Verificacion_Instalacion_Vehicular_SQL(mensaje);
                    await DB_SQL.Escribe_Remesas(mensaje);                    
                    await DB_SQL.Escribe_Suministro_Combustible_SQL(mensaje);
                    await DB_SQL.Escribe_Traslado_A_Tanques(mensaje);
                    await DB_SQL.Escribe_Orden_Produccion(mensaje);
                    await DB_SQL.Escribe_Ajuste_Inventario(mensaje);
                    await DB_SQL.Escribe_Cambios_Pendientes(mensaje);
                    await DB_SQL.Escribe_Traslados_Cilindros(mensaje);
                    await DB_SQL.Escribe_Cortes_Cilindros(mensaje);                 

                    cargando.IsVisible = false;
                }


            }
            else
            {
                cargando.IsVisible = false;
            }

            // Reached after a cancel, a failed connection or a completed upload, so the page is
            // never left disabled on those paths.
            this.IsEnabled = true;
        }
        /// <summary>
        /// Reads and shows the device location, asking for when-in-use location permission first
        /// when needed.
        /// </summary>
        async void btnGps(object sender, EventArgs e)
        {
            


            try
            {


                // Verificar y solicitar permisos de ubicación
                var permissionStatus = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
                if (permissionStatus != PermissionStatus.Granted)
                {
                    // A request is made only when the permission is not already granted. If it is
                    // still refused, the handler alerts the user and stops.
                    permissionStatus = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
                    if (permissionStatus != PermissionStatus.Granted)
                    {
                        // Si el permiso no se otorgó, mostrar un mensaje de error o tomar las medidas necesarias.
                        await DisplayAlert("Permisos de ubicación", "No se otorgaron los permisos de ubicación.", "OK");
                        return;
                    }
                }

                // Obtener la ubicación actual
                try
                {

                    // A cached last-known fix is tried first. Only when there is none does the
                    // handler request a fresh fix at best accuracy with a 30-second limit.
                    var location = await Geolocation.GetLastKnownLocationAsync();

                    if (location == null)
                    {
                        location = await Geolocation.GetLocationAsync(new GeolocationRequest
                        {
                            DesiredAccuracy = GeolocationAccuracy.Best,
                            Timeout = TimeSpan.FromSeconds(30)
                        });

                    }                   

                    String VarDispositivo = "0";

                    // With no fix the text becomes "no GPS" and no alert appears. Otherwise the
                    // coordinates are formatted, for example latitude 9.93 and longitude -84.08
                    // give "LAT: 9.93|LONGI: -84.08|g: 0", and shown in an alert.
                    if (location == null)
                    {
                        VarDispositivo = "no GPS";
                    }
                    else
                    {
                        // La ubicación se obtuvo correctamente, ahora puedes acceder a las propiedades de ubicación.
                        VarDispositivo = string.Format("LAT: {0}|LONGI: {1}|g: {2}", location.Latitude, location.Longitude, "0");

                        await DisplayAlert("GPS: ", VarDispositivo, "OK");
                    }

                }
                catch (Exception ex)
                {
                    // This inner catch reports failures from the location calls, while the outer
                    // catch reports failures from the permission calls.
                    await DisplayAlert("Error", "Error al obtener la ubicación: " + ex.Message, "OK");
                }


            }
            catch (Exception ex)
            {
                // Manejar cualquier error que ocurra durante la obtención de la ubicación.
                await DisplayAlert("Error", "Error al obtener la ubicación: " + ex.Message, "OK");
            }


            
        }


    }
}
