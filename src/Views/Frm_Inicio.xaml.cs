/*
 * Start page that appends a welcome with the current user's name, ID number and installed version
 * to the Version label's existing text, on new lines.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_Inicio : ContentPage
    {
        public Frm_Inicio()
        {
            string versionName = VersionTracking.CurrentVersion;
            InitializeComponent();
            // With no current user set, the label keeps only its existing text.
            if (App.UsuarioActualApp != null)
            {
                Version.Text += "\nBienvenido: " + App.UsuarioActualApp.nombre +
                "\nCédula: " + App.UsuarioActualApp.CEDULA +
                "\nVersión: " + versionName;
            }
        }

        private void btnCargaUsuarios(object sender, EventArgs e)
        {
        }

    }
}
