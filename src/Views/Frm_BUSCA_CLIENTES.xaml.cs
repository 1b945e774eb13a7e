/*
 * Client picker page that fills a list from the local database, lets the user narrow it and
 * returns the chosen client. The shared field list holds whichever set was loaded last (today's
 * route day, pending for today, full route, GPS area or a server search), and the search bar
 * filters that set. Each list button replaces list and the ListView source and relabels TxtLista.
 * Two buttons first download clients from the server through DB_SQL into the local store and then
 * reload from it. Picking a row copies the client into Data and closes the modal page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using TellaVik.Clases;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Essentials;
using TellaVik.Services;

namespace TellaVik.Views
{
    
    public partial class Frm_BUSCA_CLIENTES : ContentPage
    {
        /// <summary>
        /// Filled only when a row is picked, with just the code and the two names copied from the
        /// chosen client.
        /// </summary>
        public Cls_CLIENTES Data { get; set; }
        /// <summary>
        /// Current result set. SearchBar_TextChanged filters it, so a search works on whatever the
        /// last button or OnAppearing loaded.
        /// </summary>
        List<Cls_CLIENTES> list = new List<Cls_CLIENTES>();
        Services.ClsLocalizacion GPSActual = new Services.ClsLocalizacion();


        public Frm_BUSCA_CLIENTES()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Loads the route picker, checks that the client catalog has rows, shows the seller code
        /// from the first stored client, then lists today's clients by weekday letter.
        /// </summary>
        protected override async void OnAppearing()
        {

            ComboRuta.ItemsSource = await App.Database.GetRUTASAsync();


            var clientes = await App.Database.GetListaClientesSAsync();



            // On an empty catalog the alert shows and the method returns, so the seller code, the
            // day list and the search focus are not set.
            if (clientes.Count() == 0)
            {
                await DisplayAlert("Alert", "catálogo de Clientes se encuentra vacío favor sincronizar. ", "OK");
                return;
            }



            DateTime dt = DateTime.Now;
            var lista = await App.Database.GetCLIENTESAsync();

            TxtRuta.Text = lista[0].ID_VENDEDOR;

            Console.WriteLine((int)dt.DayOfWeek);

            // Weekday to letter map used by this method, BtnXDia and BtnPendientes: Monday L,
            // Tuesday K, Wednesday M, Thursday J, Friday V, Saturday S, Sunday D. On a Thursday,
            // text becomes "J".
            DayOfWeek Fecha = dt.DayOfWeek;
            string text = "";

            if (Fecha == DayOfWeek.Monday)
                text = "L";

            if (Fecha == DayOfWeek.Tuesday)
                text = "K";

            if (Fecha == DayOfWeek.Wednesday)
                text = "M";

            if (Fecha == DayOfWeek.Thursday)
                text = "J";

            if (Fecha == DayOfWeek.Friday)
                text = "V";

            if (Fecha == DayOfWeek.Saturday)
                text = "S";
                if (Fecha == DayOfWeek.Sunday)
                text = "D";



            list = await App.Database.DevuelveClientesPendientes(text);
            lsvDetalle.ItemsSource = list;



            base.OnAppearing();

            BuscaCliente.Focus();



        }


        /// <summary>
        /// The ListView clears its selection to null, which also raises this event, so the null
        /// check skips that case.
        /// </summary>
        async void lsvDetalle_ItemSelected(System.Object sender,
                                    Xamarin.Forms.SelectedItemChangedEventArgs e)
        {

            if (e.SelectedItem != null)
            {

                Cls_CLIENTES Selected = (e.SelectedItem as Cls_CLIENTES);

                Data = new Cls_CLIENTES();

                Data.CODIGO = Selected.CODIGO;
                Data.NOMBRE = Selected.NOMBRE;
                Data.NOMBRE_COMERCIAL = Selected.NOMBRE_COMERCIAL;

                // Client tanks are fetched from the server for this code only when the local tank
                // table is empty. Otherwise the stored tanks are kept.
                var tanques = await App.Database.GetTanquesAsync();

                if (tanques.Count() <= 0)
                {
                    await DB_SQL.EscribetanquesLite_X_Cliente(mensaje, Data.CODIGO);
                }


                // The pop is not awaited, so the page may still be closing when this handler
                // returns.
                _ = Navigation.PopModalAsync();

            }


        }


        async void ATRAS(System.Object sender, System.EventArgs a)
        {


        }

        /// <summary>
        /// Case-insensitive substring match on trade name, name or code. A blank or whitespace-only
        /// text restores the unfiltered list.
        /// </summary>
        void SearchBar_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            lsvDetalle.BeginRefresh();

            if (string.IsNullOrWhiteSpace(e.NewTextValue))
            {

                lsvDetalle.ItemsSource = list;

            }
            else
            {
                lsvDetalle.ItemsSource = list.Where(i =>
                                            i.NOMBRE_COMERCIAL.ToLower().Contains(e.NewTextValue.ToLower()) ||
                                            i.NOMBRE.ToLower().Contains(e.NewTextValue.ToLower()) ||
                                            i.CODIGO.ToLower().Contains(e.NewTextValue.ToLower()));


            }
            lsvDetalle.EndRefresh();
        }



        /// <summary>
        /// Reloads every stored client and keeps those inside a square of ±0.005 degrees around the
        /// current GPS position.
        /// </summary>
        async void FiltrarGPS(System.Object sender, System.EventArgs e)
        {

            list = await App.Database.GetCLIENTESAsync();

            GPSActual = await Services.FnGlobales.ObtieneGPS();

            // Example: at latitude 14.600 the kept range is 14.595 to 14.605. Longitude uses the
            // same offset, and each bound is inclusive.
            double distanciaLimite = 0.005;
            double LatitudMaxima = GPSActual.LATITUD + distanciaLimite;
            double LatitudMinima = GPSActual.LATITUD - distanciaLimite;
            double LongitudMaxima = GPSActual.LONGITUD + distanciaLimite;
            double LongitudMinima = GPSActual.LONGITUD - distanciaLimite;

            // LOGITUD is the client's longitude property as named in Cls_CLIENTES.
            var clientesCerca = list.Where(c => c.LATITUD >= LatitudMinima &&
                                     c.LATITUD <= LatitudMaxima &&
                                     c.LOGITUD >= LongitudMinima &&
                                     c.LOGITUD <= LongitudMaxima);

            lsvDetalle.ItemsSource = clientesCerca;
            TxtLista.Text = "Lista por GPS";
        }

        /// <summary>
        /// Shows every stored client, which holds the last route downloaded by BtnActualiza or the
        /// last server search.
        /// </summary>
        async void BtnListaCompleta(System.Object sender, System.EventArgs e)
        {

            list = await App.Database.GetCLIENTESAsync();

            lsvDetalle.ItemsSource = list;
            TxtLista.Text = "Lista completa por Ruta";

        }

        /// <summary>
        /// Same weekday letter map as OnAppearing, giving the route-day list without a date.
        /// </summary>
        async void BtnXDia(System.Object sender, System.EventArgs e)
        {

            DateTime dt = DateTime.Now;

            Console.WriteLine((int)dt.DayOfWeek);

            DayOfWeek Fecha = dt.DayOfWeek;
            string text = "";

            if (Fecha == DayOfWeek.Monday)
                text = "L";

            if (Fecha == DayOfWeek.Tuesday)
                text = "K";

            if (Fecha == DayOfWeek.Wednesday)
                text = "M";

            if (Fecha == DayOfWeek.Thursday)
                text = "J";

            if (Fecha == DayOfWeek.Friday)
                text = "V";

            if (Fecha == DayOfWeek.Saturday)
                text = "S";
            if (Fecha == DayOfWeek.Sunday)
                text = "D";

            list = await App.Database.DevuelveClientesPendientes(text);

            lsvDetalle.ItemsSource = list;
            TxtLista.Text = "Lista Rol del día";


        }

        /// <summary>
        /// Needs internet access and a selected route. It replaces the local clients and tanks for
        /// that route from the server, then shows the full list.
        /// </summary>
        async void BtnActualiza(System.Object sender, System.EventArgs e)
        {
            //Validad Conexion
            if (Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);

                return;
            }




            // A null selection is not checked here. Reading CODIGORUTA then throws, and the catch
            // turns that into the "select a route" message.
            Cls_RUTAS Seleccionado = (Cls_RUTAS)ComboRuta.SelectedItem;


            try
            {

                // Disables the page and shows the loading indicator during the download. Both are
                // restored on success and in the catch.
                IsEnabled = false;
                cargando.IsVisible = true;


                await DB_SQL.EscribeClientesPorRutaLite(mensaje, Seleccionado.CODIGORUTA);

                await DB_SQL.EscribetanquesLite(mensaje, Seleccionado.CODIGORUTA);


                var lista = await App.Database.GetCLIENTESAsync();
                TxtRuta.Text = lista[0].ID_VENDEDOR;

                list = await App.Database.GetCLIENTESAsync();

                lsvDetalle.ItemsSource = list;
                TxtLista.Text = "Lista completa por Ruta";

                cargando.IsVisible = false;
                IsEnabled = true;
            }
            catch (Exception ex)
            {
                // Seleccionado decides the message: null means no route was chosen, otherwise the
                // exception text is shown.
                await DisplayAlert("Alert", Seleccionado == null ? "Debe seleccionar la Ruta" : "Error al cargar los clientes: " + ex.Message, "OK");
                cargando.IsVisible = false;
                IsEnabled = true;
            }
        }

        /// <summary>
        /// Same as BtnXDia but also passes the current date, so the database call can narrow the
        /// day's clients by that date.
        /// </summary>
        async void BtnPendientes(System.Object sender, System.EventArgs e)
        {

            DateTime dt = DateTime.Now;

            Console.WriteLine((int)dt.DayOfWeek);

            DayOfWeek Fecha = dt.DayOfWeek;
            string text = "";

            if (Fecha == DayOfWeek.Monday)
                text = "L";

            if (Fecha == DayOfWeek.Tuesday)
                text = "K";

            if (Fecha == DayOfWeek.Wednesday)
                text = "M";

            if (Fecha == DayOfWeek.Thursday)
                text = "J";

            if (Fecha == DayOfWeek.Friday)
                text = "V";

            if (Fecha == DayOfWeek.Saturday)
                text = "S";
            if (Fecha == DayOfWeek.Sunday)
                text = "D";

            list = await App.Database.DevuelveClientesPendientes(text, dt);


            lsvDetalle.ItemsSource = list;
            TxtLista.Text = "Lista Rol del día";


        }

        void ComboComentarioSelectedIndexChanged(System.Object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Searches the server by the text in BuscaCliente. It clears all local tanks first, so a
        /// later row pick downloads tanks for that client.
        /// </summary>
        async void BtnClientes_X_NombreCodigo(System.Object sender, System.EventArgs e)
        {
            //Validad Conexion
            if (Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);

                return;
            }


            IsEnabled = false;
            cargando.IsVisible = true;

            try
            {
                await App.Database.DeleteTodasTanquesAsync();

                await DB_SQL.EscribeClientesPorCodigoNombre(mensaje, BuscaCliente.Text);




                // Reloads from the local store, which now holds the server search result written
                // by EscribeClientesPorCodigoNombre.
                list = await App.Database.GetCLIENTESAsync();

                lsvDetalle.ItemsSource = list;
                TxtLista.Text = "Lista completa por Ruta";
            }
            catch
            {
                await DisplayAlert("Alert", "Error al buscar los clientes, verificar internet", "OK");
            }

            // Runs after both the try and the catch, so the page is re-enabled whether the search
            // succeeds or fails.
            cargando.IsVisible = false;
            IsEnabled = true;
        }
    }
}
