/*
 * Runs the login page: it shows the device identifier, keeps a locally stored signed-in user, and
 * checks credentials against a locally cached user list. On appearing, it looks for a saved
 * session row with id 0 and, if one exists, pushes the main page. Otherwise it downloads users
 * only when the local table is empty. A successful sign-in replaces any saved session with one
 * built from the matched user, then swaps the app's root page to the shell. The user-sync paths
 * share the `cargando` indicator and hide it before they finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TellaVik.Clases;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Essentials;
using TellaVik.Controls;
using Plugin.DeviceInfo;
namespace TellaVik.Views
{
    public partial class LOGIN : ContentPage
    {
        /// <summary>
        /// Shows the platform device identifier in titleDeviceId, and sign-in later copies that
        /// label text into the stored session record.
        /// </summary>
        public LOGIN()
        {
            InitializeComponent();

            //Creación del Device Id
            titleDeviceId.Text = CrossDeviceInfo.Current.Id;
        }

        /// <summary>
        /// Asks for confirmation before re-syncing users. A false result from EscribeUSUARIOSLite
        /// is reported as missing internet, and the indicator is hidden on every branch.
        /// </summary>
        async void btnCargaUsuarios(object sender, EventArgs e)
        {
            bool pregunta = await DisplayAlert("Pregunta?",
            "Desea sincronizar los Usuarios", "si", "No");

            if (pregunta == true)
            {
                cargando.IsVisible = true;
                if (await DB_SQL.EscribeUSUARIOSLite(mensaje)==false)
                {
                    await this.DisplayToastAsync("No hay Internet Verifique Conexión", 1000 * 10);
                    cargando.IsVisible = false;
                    return;
                }
                else
                {
                    cargando.IsVisible = false;
                }
            }
            else
            {
                cargando.IsVisible = false;
            }
        }

        /// <summary>
        /// Runs each time the page becomes visible. A session row with id 0 means a user already
        /// signed in, so the login form is skipped.
        /// </summary>
        protected override async void OnAppearing()
        {
            cargando.IsVisible = true;

            App.UsuarioActualApp = await App.Database.Get_USUARIO_SQLITE_Async(0);

            if (App.UsuarioActualApp != null)
            {
                cargando.IsVisible = false;

                await Navigation.PushAsync(new AboutPage());
            }
            else
            {
                // Users are downloaded only when the local table is empty, so an existing cached
                // list is reused rather than fetched again.
                if ((await App.Database.GetUSUARIOSAsync()).Count() > 0)
                {
                    cargando.IsVisible = false;
                }
                else
                {
                    try
                    {
                        if (await DB_SQL.EscribeUSUARIOSLite(mensaje) == false)
                        {
                            await this.DisplayToastAsync("No hay Internet Verifique Conexión", 1000 * 10);
                        }
                        cargando.IsVisible = false;
                    }
                    catch
                    {
                        // Any exception from the sync is turned into an alert, and the indicator
                        // is hidden first so it does not stay on screen.
                        cargando.IsVisible = false;
                        await DisplayAlert("Alert", "Error al cargar los Usuarios, verificar internet", "OK");
                    }
                }
            }
        }

        protected async void GoToNextPage(System.Object sender, System.EventArgs e)
        {
            await App.Database.GetListaServidorAsync();

            // Credentials are validated only against the local list, so an empty table blocks
            // sign-in until users are reloaded.
            if ((await App.Database.GetUSUARIOSAsync()).Count() == 0)
            {
                await DisplayAlert("Alert", "Lista de usuarios vacía, favor volver a cargar lista de usuarios.", "OK");
                return;
            }

            try
            {
                List<Cls_USUARIOS> resultado = await App.Database.DevuelveUsuarioValido(txtusuario.Text, txtcontrasena.Text);

                Cls_USUARIO_SQLITE Detalle = new Cls_USUARIO_SQLITE();

                if (resultado.Count() > 0)
                {
                    // Clears earlier session rows before the insert, so the later lookup by id 0
                    // returns only this user.
                    await App.Database.DeleteTodas_USUARIO_SQLITE_Async(Detalle);

                    Detalle.IDUSUARIOINTEGRADO = resultado[0].CODIGO;
                    Detalle.nombre = resultado[0].NOMBRE;
                    Detalle.CEDULA = txtusuario.Text;
                    // PASSWORD holds the ResumenClave result computed from both the user text and
                    // the password text.
                    Detalle.PASSWORD = Services.FnGlobales.ResumenClave(txtusuario.Text, txtcontrasena.Text);
                    Detalle.ID = 0;
                    Detalle.IDDispositivo = titleDeviceId.Text;
                    Detalle.Compania = "00";
                    await App.Database.Insert_USUARIO_SQLITE_Async(Detalle);

                    // Reloads the session from the database so App.UsuarioActualApp matches the
                    // stored row.
                    App.UsuarioActualApp = await App.Database.Get_USUARIO_SQLITE_Async(0);

                    // Replacing MainPage instead of pushing removes the login page from the
                    // navigation history.
                    Application.Current.MainPage = new AppShell();
                }
                else
                {
                    await DisplayAlert("Alerta", "Verifique su usuario/contraseña", "Ok");
                }
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Performs the same sync as the button handler but without a confirmation prompt, and it
        /// is public.
        /// </summary>
        public async void CargaUsuarios()
        {
            cargando.IsVisible = true;

            if (await DB_SQL.EscribeUSUARIOSLite(mensaje)==false)
            {
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 1000 * 10);
                cargando.IsVisible = false;
                return;
            }
            else
            {
                cargando.IsVisible = false;
            }
        }

        /// <summary>
        /// Requires internet access and an explicit confirmation before the server-change page
        /// opens modally.
        /// </summary>
        private async void ButtonCambiaServidor(object sender, EventArgs e)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 1000 * 10);
                return;
            }

            bool pregunta = await DisplayAlert("Pregunta?",
                "La función que desea ejecutar pone en riesgo el funcionamiento de la aplicación. ¿Está seguro que desea continuar?", "si", "No");

            if (pregunta == true)
            {
                await Navigation.PushModalAsync(new Frm_Cambia_Servidor());
            }
        }

        /// <summary>
        /// Opens a fixed web address with the system launcher.
        /// </summary>
        void nornetra(System.Object sender, System.EventArgs e)
        {
            Launcher.OpenAsync(new Uri("http://www.developer.example/"));
        }
    }
}
