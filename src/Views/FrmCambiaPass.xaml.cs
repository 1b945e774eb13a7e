/*
 * Password change page: once a new password is typed, it passes the session user's CEDULA and both
 * passwords to DB_SQL.ActualizaPass, tells the user the request was sent, and pops itself off the
 * navigation stack.
 */
using System;
using TellaVik.Clases;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FrmCambiaPass : ContentPage
    {
        public FrmCambiaPass()
        {
            InitializeComponent();
        }

        async void BtnGuardar(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtContrasenaNueva.Text))
            {
                await DisplayAlert("Alert", "Debe ingresar la contraseña nueva.", "OK");
                return;
            }
            // El servidor cambia la contraseña solo si la actual coincide con la del usuario de la sesión.
            DB_SQL.ActualizaPass(App.UsuarioActualApp.CEDULA, txtContrasenaActual.Text, txtContrasenaNueva.Text);
            await DisplayAlert("Alert", "Solicitud de cambio de contraseña enviada al servidor.", "OK");
            await Navigation.PopAsync();
        }
    }
}
