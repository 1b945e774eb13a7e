using System;
using TellaVik.Clases;
using TellaVik.Controls;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_Corte_De_Tanques : ContentPage
    {
        public Frm_Corte_De_Tanques()
        {
            InitializeComponent();
        }
        protected async override void OnAppearing()
        {
            ComboCisterna.ItemsSource = await App.Database.GetBodegasAsync();
            // Date and time start from the same adjusted clock value, so both editors open on one
            // consistent moment.
            dateFecha2.Date = App.Database.GetAdjustedDateTime();
            HORA2.Time = App.Database.GetAdjustedDateTime();
        }

        // guardar registros en tablet SQLite y en Servidor
        async void BTNGUARDA(System.Object sender, System.EventArgs e)
        {
            // The whole page is disabled so repeated taps cannot save the same reading twice;
            // every early return below must re-enable it.
            IsEnabled = false;

            Cls_Corte_De_Tanques Datos = new Cls_Corte_De_Tanques();
            Datos.UsuarioIntGrado = App.UsuarioActualApp.IDUSUARIOINTEGRADO;
            Datos.IdDispositivo = Plugin.DeviceInfo.CrossDeviceInfo.Current.Id;


            //verificamos que el campo Encargado no este vacio
            if (TxtEncargado.Text == "")
            {
                await DisplayAlert("Alert", "Debe ingresar al Encargado.", "OK");
                IsEnabled = true;
                return;
            }
            else
            {
                Datos.Encargado = TxtEncargado.Text;
            }


            //establecemos la fecha y hora seleccionadas
            DateTime dateFecha = dateFecha2.Date.Value;            
            DateTime dateHora = (DateTime)HORA2.Time;
            // Only the calendar part of the date editor and the clock part of the time editor are
            // combined, giving text shaped like "yyyy-MM-dd HH:mm:ss".
            string fechaHoraString = dateFecha.ToString("yyyy-MM-dd") + " " + dateHora.ToString("HH:mm:ss");
            Datos.HoraFecha = fechaHoraString;
            //pasamos fecha donde corresponda 
            Datos.Fecha = dateFecha2.Date.Value;
            Datos.Procesado = false;


            //Agregamos nombre Cisterna y Codigo a la variable Codigo cisterna 
            Cls_lista_Bodegas cisterna = (Cls_lista_Bodegas)ComboCisterna.SelectedItem;
            if (cisterna != null)
            {
                Datos.NombreTanque = cisterna.Nombre;
                Datos.CodigoTanque = cisterna.CodigoCisterna;
            }
            else
            {
                await DisplayAlert("Alert", "Seleccionar Bodega de origen", "OK");
                IsEnabled = true;
                return;
            }


            //Verificamos que no este vacio   el porcentaje  
            if (!float.TryParse(txtPorcentaje.Text, out float porcentaje))
            {
                await DisplayAlert("Alert", "Debe ingresar el porcentaje.", "OK");
                IsEnabled = true;
                return;
            }
            else
            {
                // float.TryParse follows the device's current culture, so the accepted decimal
                // separator depends on the tablet's language settings.
                Datos.Porcentaje = porcentaje;
            }


            Datos.Observaciones = TxtObservaciones.Text;


            // guardar en tablet
            await App.Database.Save_Corte_De_Tanques_Async(Datos);
            //guardar en SQL server
            if (await TellaVik.Clases.DB_SQL.Escribe_Corte_De_Tanques(mensaje) == false)
            {
                // A failed send only shows a toast; the success alert and return to the main
                // screen still follow.
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);
            }




            await DisplayAlert("Alert", "El registro se guardo correctamente", "OK");
            IsEnabled = true;
            // Replacing MainPage rebuilds the shell and discards this page's navigation stack.
            Application.Current.MainPage = new AppShell();
        }
    }
}
