/*
 * Records a cylinder cut: the user picks a warehouse, date and time, adds notes, and builds a list
 * of cylinder lines through a popup, removing lines by swipe. ItemsDetalles holds that list and is
 * shared by the add, remove and save handlers. Saving stores a header in the local database, then
 * copies each line into a cut-detail record linked to the header's ID and stores it. It then calls
 * DB_SQL to write the cuts and finally replaces the main page with a new shell.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.UI.Views;
using TellaVik.Controls;
using TellaVik.Clases;
using Plugin.DeviceInfo;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_CORTES_CILINDROS : ContentPage
    {




        /// <summary>
        /// Lines added through the popup and not yet saved; the list view shows this same list
        /// instance.
        /// </summary>
        public List<Cls_Remesas_Cilindros_Detalle> ItemsDetalles { get; set; }

        public List<Cls_ZenletixApp_CORTES_CILINDROS_DETALLES> ItemsDetallesCortes { get; set; }


        public Frm_CORTES_CILINDROS()
        {
            InitializeComponent();
            // Created here so the add and save handlers always have a list to work with, even when
            // nothing has been added.
            ItemsDetalles = new List<Cls_Remesas_Cilindros_Detalle>();

        }







        protected override async void OnAppearing()
        {
            // Runs on every appearance, so the warehouse list is reloaded and date, time and
            // supervisor are reset each time the page shows.
            ComboBodegas.ItemsSource = await App.Database.Get_Bodegas_Carretas_Async();
            dateFecha2.Date = App.Database.GetAdjustedDateTime();
            HORA2.Time = App.Database.GetAdjustedDateTime();
            TxtEncargado.Text = App.UsuarioActualApp.nombre;
        }



        async void GuardaDetalles(object sender, EventArgs e)
        {

    
            try
            {
                // The list view is cleared here and given the list again at the end, because a
                // plain List raises no change events and the view would not show the new line
                // otherwise.
                lsvDetalle.ItemsSource = null;
                var nueva = new Cls_Remesas_Cilindros_Detalle();

                // If the popup closes without a line, the result is null, reading its fields
                // throws, and the catch skips adding; the list is still given back to the view.
                var linea = (Cls_Remesas_Cilindros_Detalle)await Navigation.ShowPopupAsync(new PopUp_Agregar_Remesa());


                nueva.CantidadCilindros = linea.CantidadCilindros;
                nueva.TipoCilindro = linea.TipoCilindro;
                nueva.StatusCilindro = linea.StatusCilindro;
                nueva.Capacidad = linea.Capacidad;
                nueva.Equivalencia = linea.Equivalencia;

                ItemsDetalles.Add(nueva);

            }
            catch
            {
                  
            }
            lsvDetalle.ItemsSource = ItemsDetalles;

        }

        void ItemBorrar(object sender, EventArgs e)
        {
         
            // Each swipe item's binding context is the row it belongs to, so that row is the one
            // removed.
            var item = (Cls_Remesas_Cilindros_Detalle)((SwipeItem)sender).BindingContext;
            ItemsDetalles.Remove(item);
            lsvDetalle.ItemsSource = null;
            lsvDetalle.ItemsSource = ItemsDetalles;
        }


        async void BTNGUARDA(object sender, EventArgs e)
        {
            // Disables the page so repeated taps cannot start a second save; each early return
            // turns it back on.
            IsEnabled = false;
            var Detalle = new Cls_ZenletixApp_CORTES_CILINDROS();
            Detalle.UsuarioIntGrado = App.UsuarioActualApp.IDUSUARIOINTEGRADO;
            Detalle.IdDispositivo = CrossDeviceInfo.Current.Id;




            if (TxtEncargado.Text == "")
            {


                await DisplayAlert("Alert", "Debe ingresar al Encargado.", "OK");
                IsEnabled = true;

                return;
            }
 
            Detalle.Encargado = TxtEncargado.Text;
            var fechaComboSeleccionada = dateFecha2.Date.Value;
            var horaComboSeleccionada = HORA2.Time.Value;
            // Joins the date as year-month-day and the time as 24-hour hours, minutes and seconds,
            // separated by a space.
            string fechaHoraAAgregar = fechaComboSeleccionada.ToString("yyyy-MM-dd") + " " + horaComboSeleccionada.ToString(@"HH:mm:ss");
            Detalle.HoraFecha = fechaHoraAAgregar;
            Detalle.Fecha = dateFecha2.Date.Value;


            Detalle.Procesado = false;



            Cls_lista_Bodegas Bodega = (Cls_lista_Bodegas)ComboBodegas.SelectedItem;
            if (Bodega != null)
            {
                Detalle.Bodega = Bodega.Nombre;
                Detalle.CodigoBodega = Bodega.CodigoCisterna;
            }
            else
            {
                await DisplayAlert("Alert", "Seleccionar Bodega de origen", "OK");
                IsEnabled = true;
                return;
            }





            Detalle.Observaciones = TxtObservaciones.Text;

            await App.Database.Save_Corte_Cilindros_Async(Detalle);



            #region "GUARDA DETALLES"

            try
            {

                ItemsDetallesCortes = new List<Cls_ZenletixApp_CORTES_CILINDROS_DETALLES>();
                foreach (var Item in ItemsDetalles)
                {
                    var NuevoItem = new Cls_ZenletixApp_CORTES_CILINDROS_DETALLES {Capacidad= Item.Capacidad,
                        CantidadCilindros= Item.CantidadCilindros,
                        StatusCilindro= Item.StatusCilindro,
                        Equivalencia = Item.Equivalencia,
                        TipoCilindro= Item.TipoCilindro
                    };
                    ItemsDetallesCortes.Add(NuevoItem);
                }
                foreach (var Item in ItemsDetallesCortes)
                {
                    // Detalle.ID is read only after the header save has been awaited, which links
                    // each detail to that header.
                    Item.CodigoCorte = Detalle.ID;
                    await App.Database.SaveDetallesCorteCilindrosAsync(Item);
                }




            }
            catch
            {

            }

            // A false result only shows a ten-second toast; the confirmation and page change still
            // follow.
            if (await DB_SQL.Escribe_Cortes_Cilindros(mensaje) == false)
            {

                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);


            }
            #endregion



            await DisplayAlert("Alert", "El registro se guardo correctamente", "OK");
            IsEnabled = true;
            // Discards this page and its unsaved state by starting over at a new shell.
            Application.Current.MainPage = new AppShell();






        }

        void lsvDetalle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
         
        }
    }
}
