/*
 * Xamarin.Forms application entry point: it opens a local SQLite database, loads a saved server
 * address and hour count into static fields, and chooses the first page depending on whether a
 * saved user exists. The constructor starts three async void loads without awaiting them, so they
 * run concurrently on the shared Database instance, and their static fields may still be unset
 * when the constructor returns.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using TellaVik.Clases;
using TellaVik.Data;
using TellaVik.Services;
using TellaVik.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TellaVik
{
    public partial class App : Application
    {
        static DB_LITE databaseLite;

        public static Cls_USUARIO_SQLITE UsuarioActualApp;
        public static string ServidorBD;
        public static string servidorDos;
        public static int CantidadHoras;
        /// <summary>
        /// Created on first access, in the local application data folder, and reused by every later
        /// caller.
        /// </summary>
        public static DB_LITE Database
        {
            get
            {
                if (databaseLite == null)
                {
                    databaseLite = new DB_LITE(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "NornetraZenletixApp.db3"));
                }
                return databaseLite;
            }
        }



        /// <summary>
        /// Reads the hours table and takes only its first row; an empty table gives 0. The static
        /// CantidadHoras is also set before returning.
        /// </summary>
        async Task<int> DevuelveHorasAsync()
        {
            var horas = await App.Database.GetListaHorasAsync();
            if (horas.Count == 0)
            {
                CantidadHoras = 0;
                return CantidadHoras;
            }
            CantidadHoras = horas[0].CantidadHoras;
            return CantidadHoras;
        }

        async void EstableceHora()
        {
            int horas = await DevuelveHorasAsync();
            if (horas != 0)
            {
                CantidadHoras = horas;
            }
            else
            {
                CantidadHoras = 0;
            }
        }




        /// <summary>
        /// Like DevuelveHorasAsync, it uses only the first stored row, and yields null when none
        /// exists so the caller can fall back.
        /// </summary>
        async Task<string> DevuelveConexionAsync()
        {
            var servidores = await App.Database.GetListaServidorAsync();
            if (servidores.Count == 0)
            {
                servidorDos = null;
                return servidorDos;
            }
            servidorDos = servidores[0].SERVIDOR;
            return servidorDos;
        }

        public App()
        {
            DevExpress.XamarinForms.Editors.Initializer.Init();
            DevExpress.XamarinForms.DataGrid.Initializer.Init();
            InitializeComponent();

            DependencyService.Register<MockDataStore>();


            // An empty user object that CargaMenu later overwrites with the stored one, or with
            // null.
            UsuarioActualApp = new Cls_USUARIO_SQLITE();
            EstableceServidor();

            EstableceHora();
            
            CargaMenu();
        }
        async void EstableceServidor()
        {

            string servidor = await DevuelveConexionAsync();
            if (servidor != null)
            {
                ServidorBD = servidor;
            }
            else
            {
                // Falls back first to the environment variable, then to a fixed literal address.
                ServidorBD = Environment.GetEnvironmentVariable("TELLAVIK_SERVIDOR") ?? "203.0.113.10";
            }
        }

        async void CargaMenu()
        {
            // Looks up the stored user with key 0; null means no saved user, so the login page is
            // shown instead of the shell.
            UsuarioActualApp =await App.Database.Get_USUARIO_SQLITE_Async(0);
            if (UsuarioActualApp == null)
            {
                //coloca la página de login, en lugar de shell
                MainPage = new LOGIN();
            }
            else
            {
                //si tenemos, entonces cargamos la shell
                MainPage = new AppShell();
            }
        }

        void SetCultureToUSEnglish()
        {
            // Applied at start so that threads without an explicitly set culture format numbers
            // and dates as en-US.
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = new System.Globalization.CultureInfo("en-US");
        }

        protected override void OnStart()
        {
            SetCultureToUSEnglish();
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
