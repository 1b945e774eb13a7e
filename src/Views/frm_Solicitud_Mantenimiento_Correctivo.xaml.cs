/*
 * Collects a corrective-maintenance request from the form, checks its inputs, saves it to the
 * local SQLite database and then tries to send it to the SQL server. The three pickers are filled
 * when the page appears. Choosing a route fills the division text with that route's CEDI name. The
 * save handler stops at the first missing or invalid input, shows an alert and turns the page back
 * on.
 */
using SQLite;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TellaVik.Clases;
using Xamarin.Essentials;
using System.Data.SqlClient;
using TellaVik.Views;
using TellaVik.Controls;
using Xamarin.CommunityToolkit.Extensions;

namespace TellaVik.Views

{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class frm_Solicitud_Mantenimiento_Correctivo : ContentPage
    {

        public frm_Solicitud_Mantenimiento_Correctivo()
        {
            InitializeComponent();

            

        }

        async void BTNGUARDA(object sender, EventArgs e)
        {

             


            // Turns the page off so repeated taps can't start a second save while the awaits below
            // run; every early return turns it back on.
            IsEnabled = false;

            var Detalle = new Cls_Solicitud_Mantenimiento_Correctivo();
            var usuarios = await App.Database.Get_USUARIO_SQLITE_Async();
            // Takes the first stored user row, so at least one user must be in the local table or
            // the indexing throws.
            String id_user = usuarios[0].IDUSUARIOINTEGRADO;
            String Cedula = usuarios[0].CEDULA;

            Detalle.IDUSUARIOINTEGRADO = id_user;
            Detalle.CedulaUsuario = Cedula;
            Detalle.FECHA = App.Database.GetAdjustedDateTime();
            Detalle.Comentario = TxtComentario.Text;
            Detalle.ID_Compania = 1;



            // Parses with the current culture, so text such as "12a" or an empty box fails and
            // stops the save.
            if (float.TryParse(TxtKilometraje.Text, out float kilometraje))
            {
                Detalle.Kilomentraje = kilometraje;
            }
            else

            {
                await DisplayAlert("Alert", "Debe ingresar el kilometraje.", "OK");
                this.IsEnabled = true;
                return;

            }

            Cls_RUTAS RUTA = (Cls_RUTAS)ComboRuta.SelectedItem;

            if (RUTA != null)
            {
                Detalle.Ruta = RUTA.CODIGORUTA;
                Detalle.Cedi= RUTA.CODIGOCEDI;

            }
            else
            {
                await DisplayAlert("Alert", "Seleccionar Ruta", "OK");
                this.IsEnabled = true;
                return;
            }

            Cls_Tipo_Trabajo Trab = (Cls_Tipo_Trabajo)Combotrabajo.SelectedItem;

            if (Trab != null)
            {
                Detalle.ID_Trabajo = Trab.CODIGO;


            }
            else
            {
                await DisplayAlert("Alert", "Seleccionar Trabajo", "OK");
                this.IsEnabled = true;
                return;
            }

            Cls_FLOTA flot = (Cls_FLOTA)ComboFlota.SelectedItem;

            if (flot != null)
            {
                
                Detalle.ID_Flota = flot.CODIGO;
                Detalle.Serie = flot.PLACA;


            }
            else
            {
                await DisplayAlert("Alert", "Seleccionar Flota", "OK");
                this.IsEnabled = true;
                return;
            }


            // Only null is refused here; an empty string still passes.
            if (TxtComentario.Text != null)
            {
                Detalle.Comentario = TxtComentario.Text;
            }
            else

            {
                await DisplayAlert("Alert", "Debe ingresar un comentario", "OK");
                this.IsEnabled = true;
                return;

            }




            // Saves locally before the server attempt, so the record is kept even when the server
            // write fails.
            await App.Database.SaveSolicitudMantenimientoCorrectivoAsync(Detalle);


            await DisplayAlert("Alert", "El registro se guardo correctamente", "OK");

            // A false result only shows a ten-second toast; the local record stays saved and the
            // page still moves on.
            if (!await DB_SQL.Escribe_Solicitud_Mantenimiento_Correctivo_SQL(mensaje))
            {
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);
            }

            this.IsEnabled = true;


            // Swapping in a new shell replaces the whole navigation stack and leaves this form.
            Application.Current.MainPage = new AppShell();

        }



protected override async void OnAppearing() // its async void because run within lifecycle method
{
    
            // The lists reload each time the page appears, so picker items reflect the current
            // local data.
            Combotrabajo.ItemsSource = await App.Database.GetTrabajosAsync();
            ComboRuta.ItemsSource = await App.Database.GetRUTASAsync();
            ComboFlota.ItemsSource = await App.Database.GetFLOTASAsync();
}




        public void ComboRutaSelectedIndexChanged(object sender, EventArgs e)
        {
            
            CargaCedis();
           
        }


        async void  CargaCedis()
        {

            try
            {

                // With no route selected, reading NOMBRECEDI throws and the catch shows the route
                // alert instead.
                Cls_RUTAS RUTA_CEDI = (Cls_RUTAS)ComboRuta.SelectedItem;

                TxtDivision.Text = RUTA_CEDI.NOMBRECEDI;

            }
            catch
            {
                await DisplayAlert("Alert", "seleccionar RUTA", "OK");
            }

        }

    }
}
