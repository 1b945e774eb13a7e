/*
 * Popup for editing one material line's quantity: the constructor shows the line's code, name and
 * quantity, saving writes the quantity back into that same object and dismisses with it, and
 * tapping outside dismisses with an empty string.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Xamarin.CommunityToolkit.UI.Views;
using TellaVik.Clases;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class frm_Registro_Detalle_Materiales_Requeridos : Popup
    {
        int varCodigo;
        string varMaterial;
        public Cls_Materiales resultado;
        public Cls_Materiales Data { set; get; }
        public frm_Registro_Detalle_Materiales_Requeridos(Cls_Materiales Linea)
        {
            InitializeComponent();
            txtCodigo.Text = Linea.CodigoMaterial.ToString();
            this.TxtMaterial.Text = Linea.Material;
            txtcantidad.Value = Linea.Cantidad;
            // Holds the caller's object itself, so saving changes the caller's instance.
            resultado = Linea;



        }

        public frm_Registro_Detalle_Materiales_Requeridos()
        {
        }

        protected override object GetLightDismissResult()
        {

            // Light dismiss returns a string, not a material, so it does not return the edited
            // line.
            return "";
        }


        void BtnGuardar(object sender, EventArgs e)
        {
            this.Data = resultado;
            // Converts the control's value to text and parses it as an integer.
            this.Data.Cantidad = int.Parse(txtcantidad.Value.ToString());
            
            Dismiss(Data);
        }
    }
}
