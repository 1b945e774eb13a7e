/*
 * Builds one cylinder remittance detail from the popup's inputs and closes the popup with it as
 * the result. The capacity and type pickers are filled from the app database. On save, the
 * selections and the quantity are checked in order, and the first missing or invalid value ends
 * the handler.
 */
using System;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TellaVik.Views;
using TellaVik.Clases;

namespace TellaVik.Views
{ 
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopUp_Agregar_Remesa : Popup
    {
        public PopUp_Agregar_Remesa()
        {
            
            InitializeComponent();
            ListaCapacidades();
        }

        
        /// <summary>
        /// Called without await from the constructor, so both pickers may fill only after the popup
        /// is already built.
        /// </summary>
        public async void ListaCapacidades()
        {
            pickerCapacidad.ItemsSource = await App.Database.GetListaCapacidadesAsync();
            pickerTipo.ItemsSource = await App.Database.GetListaTiposRemesaAsync();
        }

        /// <summary>
        /// Each early return leaves the popup open without any message.
        /// </summary>
        async void BtnGuardar(object sender, EventArgs e)
        {
            Cls_Remesas_Cilindros_Detalle Remesa = new Cls_Remesas_Cilindros_Detalle();
            var tipo = (Cls_TIPO_CILINDRO_REMESA)pickerTipo.SelectedItem;
            if (tipo == null)
            {
                return;
            }

            Remesa.TipoCilindro = tipo.NOMBRE;

            var capacidad = (Cls_CAPACIDAD_CILINDROS)pickerCapacidad.SelectedItem;
            if (capacidad == null)
            {
                return;
            }

            Remesa.Capacidad = capacidad.NOMBRE;
            Remesa.Equivalencia = capacidad.Equivalencia;

            var status = pickerStatus.SelectedItem;
            if (status == null)
            {
                return;
            }

            Remesa.StatusCilindro = status.ToString();

            if (txtCantidad.Text == null)
            {
                return;
            }

            // For example, "12" gives 12, while "12.5" or "abc" fail and nothing is returned.
            if (!int.TryParse(txtCantidad.Text, out int cantidad))
            {
                return;
            }

            Remesa.CantidadCilindros = cantidad;


            // Returns the filled detail as the popup result to whoever awaits it.
            Dismiss(Remesa);
 
        }
        
    }
}
