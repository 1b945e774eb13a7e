/*
 * A maintenance page lists locally stored user records and reveals a hidden menu of actions once a
 * fixed password is typed. Each appearance clears the password box, hides the menu and reloads the
 * list from App.Database. The delete handlers ask for confirmation, delete using the record taken
 * from the page's binding context, then reload the list. Other handlers drop the database
 * structure, open the catalog viewer, or open the password-change page only when internet access
 * is reported.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TellaVik.Clases;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;

namespace TellaVik.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EJEMPLO : ContentPage
	{
        public EJEMPLO()
		{
			InitializeComponent ();
            
           
        }
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // This runs on every appearance, so returning from a pushed page hides the menu again
            // and the password must be typed again.
            txtContrasena.Text = "";
            menu.IsVisible = false;
            lsvDetalle.ItemsSource =await App.Database.Get_USUARIO_SQLITE_Async();
        }

        async void borrarAsync(object sender, EventArgs e)
        {
            if (await DisplayAlert("Pregunta?", "Desea borrar  ", "si", "No"))
            {
                Cls_USUARIO_SQLITE obj = (Cls_USUARIO_SQLITE)BindingContext;
                await App.Database.DeleteTodas_USUARIO_SQLITE_Async(obj);
                lsvDetalle.ItemsSource = await App.Database.Get_USUARIO_SQLITE_Async();
            }
        }
        async void borrar(object sender, EventArgs e)
        {
            if (await DisplayAlert("Pregunta?", "Desea borrar  ", "si", "No"))
            {
                Cls_USUARIO_SQLITE obj = (Cls_USUARIO_SQLITE)BindingContext;
                await App.Database.DeleteTodas_USUARIO_SQLITE_Async(obj);
                // Unlike borrarAsync, this handler also empties the route and user tables after
                // deleting through the selected user record.
                await App.Database.DeleteTodasRUTASAsync();
                await App.Database.DeleteTodasUSUARIOSAsync();
                lsvDetalle.ItemsSource = await App.Database.Get_USUARIO_SQLITE_Async();
            }
        }
        async void borrartablas(object sender, EventArgs e)
        {
            await App.Database.BorrarEstructura();
        }
        async void BtnMostrar(object sender, EventArgs e)
        {
            if (txtContrasena.Text == "SUPPORT_PASSWORD_PLACEHOLDER")
            {
                menu.IsVisible = true;
            }
            else
            {
                await DisplayAlert("Error", "Contraseña incorrecta", "OK");
            }
        }

        void VerCatalogos(object sender, EventArgs e)
        {
            frmVerCatalogos frm = new frmVerCatalogos();
            Navigation.PushAsync(frm);
        }
        
        async void BtnActualizarContrasena(object sender, EventArgs e)
        {
            if(Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                // The toast stays for 10000 ms, which is ten seconds, and the return stops the
                // change-password page from opening without internet.
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);
                return;
            }
            await Navigation.PushAsync(new FrmCambiaPass());
        }
    }
}
