using System;
using TellaVik.Clases;
using TellaVik.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TellaVik.Views
{
    /// <summary>
    /// Elige la impresora del usuario entre las que el teléfono conoce, la guarda como su IMPRESORA e imprime un
    /// tiquete de prueba. Quien la abre lee Data.IMPRESORA al cerrarse.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PruebaImprimir : ContentPage
    {
        public Cls_USUARIO_SQLITE Data { get; set; }

        public PruebaImprimir()
        {
            InitializeComponent();
            Data = App.UsuarioActualApp;
            pickerImpresora.ItemsSource = DependencyService.Get<IImpresora>().Impresoras();
        }

        async void BtnGuardar(object sender, EventArgs e)
        {
            if (pickerImpresora.SelectedItem == null)
            {
                await DisplayAlert("Alert", "Seleccionar impresora", "OK");
                return;
            }
            App.UsuarioActualApp.IMPRESORA = pickerImpresora.SelectedItem.ToString();
            await App.Database.Update_USUARIO_SQLITE_Async(App.UsuarioActualApp);
            ClsImpresion.ImprimePrueba(mensajeError);
            await Navigation.PopModalAsync();
        }
    }
}
