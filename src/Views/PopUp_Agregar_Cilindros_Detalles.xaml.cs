/*
 * Lets the user describe a batch of cylinders and returns it as the popup result. The constructor
 * fills the capacity and type pickers from App.Database and presets status, and the save handler
 * copies the pickers and quantity into a Cls_Orden_Produccion_Detalles that it passes to Dismiss.
 */
using System;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TellaVik.Clases;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopUp_Agregar_Cilindros_Detalles : Xamarin.CommunityToolkit.UI.Views.Popup
    {
        public PopUp_Agregar_Cilindros_Detalles()
        {
            InitializeComponent();
            // Not awaited, so the constructor returns before both lists arrive and the pickers
            // fill in afterwards.
            ListaCapacidades();
            pickerStatus.SelectedIndex = 0;
        }

   

        public async void ListaCapacidades()
        {
            pickerCapacidad.ItemsSource = await App.Database.GetListaCapacidadesAsync();
            pickerTipo.ItemsSource = await App.Database.GetListaTiposRemesaAsync();
        }

        /// <summary>
        /// Any missing selection or non-integer quantity, such as "12a", returns silently and keeps
        /// the popup open; Dismiss runs only once every field is set.
        /// </summary>
        private async void BtnGuardar(object sender, EventArgs e)
        {
            Cls_Orden_Produccion_Detalles detalles = new Cls_Orden_Produccion_Detalles();
            var TipoCilindro = (Cls_TIPO_CILINDRO_REMESA)pickerTipo.SelectedItem;

            if (TipoCilindro == null) 
                return;

            detalles.TipoCilindro = TipoCilindro.NOMBRE;

            Cls_CAPACIDAD_CILINDROS Capacidad = (Cls_CAPACIDAD_CILINDROS)pickerCapacidad.SelectedItem;

            if (Capacidad == null)
                return;


            detalles.Capacidad = Capacidad.NOMBRE;
            detalles.Equivalencia = Capacidad.Equivalencia;
           

            var Status = pickerStatus.SelectedItem;

            if (Status == null)
                return;

            detalles.StatusCilindro = Status.ToString();

            if (txtCantidad.Text == null)
                return;

            if (!int.TryParse(txtCantidad.Text, out int cantidad))
                return;

            detalles.CantidadCilindros = cantidad;


            // close popup and send result
            Dismiss(detalles);
        }
    }
}
