/*
 * Shows a list of material rows handed in by the caller, adds rows from the entry fields and
 * removes rows by swipe. A search page is opened modally to pick a material, and when that page
 * pops, its choice fills the code, name and type fields. Saving puts the working list into Data
 * and closes this modal page. Printing sends the current rows to the print helper, or first opens
 * a printer page when the user has none set.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TellaVik.Clases;
using TellaVik.Services;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_Lista_Detalles_Materiales : ContentPage
    {
        private frm_Materiales_Requeridos _myModalPage;
        public List<Cls_Materiales> Data { get; set; }
        public List<Cls_Materiales> ItemsDetalles { get; set; }
        private Cls_Materiales ProductoActual = new Cls_Materiales();
        /// <summary>
        /// ItemsDetalles is the very list passed in, so adding and removing rows here also changes
        /// the caller's list.
        /// </summary>
        public Frm_Lista_Detalles_Materiales(List<Cls_Materiales> lista)
        {
            InitializeComponent();
            try
            {
                // A null list makes this throw, and the catch then starts an empty list without
                // binding it to the list view.
                int count = lista.Count;
                ItemsDetalles = lista;
                lsvDetalle.ItemsSource = lista;
            }
            catch
            {
                ItemsDetalles = new List<Cls_Materiales>();
            }
        }

        private async void BtnGuardar(object sender, EventArgs e)
        {
            int cant = 1;

            // An empty code becomes "0" so that int.Parse below gets a number.
            if (txtCodigo.Text == null)
            {
                txtCodigo.Text = "0";
            }

            if (TxtMaterial.Text != "")
            {
                // The cast drops any fraction, so a quantity such as 0.7 becomes 0 and is
                // rejected.
                if ((int)txtcantidad.Value.Value != 0)
                {
                    // List does not raise change events, so clearing and rebinding the source
                    // makes the list view show the new row.
                    lsvDetalle.ItemsSource = null;
                    Cls_Materiales cls = new Cls_Materiales();
                    IsEnabled = false;
                    cls.CodigoMaterial = int.Parse(txtCodigo.Text);
                    cls.Material = TxtMaterial.Text;
                    cls.Cantidad = (int)txtcantidad.Value.Value;
                    cls.TipoMaterial = txtTipo.Text;
                    cls.CedulaMaterial = TxtCedula.Text;
                    cls.Medida = TxtMedias.Text;
                    cls.Tipo = Tipo.Text;
                    ItemsDetalles.Add(cls);
                    lsvDetalle.ItemsSource = ItemsDetalles;
                    IsEnabled = true;
                    // After adding, the fields reset for the next row and the quantity goes back
                    // to 1.
                    txtcantidad.Value = cant;
                    txtCodigo.Text = null;
                    TxtMaterial.Text = "";
                    txtTipo.Text = "";
                    TxtCedula.Text = "";
                    TxtMedias.Text = "";
                    Tipo.Text = "";
                }
                else
                {
                    await DisplayAlert("Error", "Debe ingresar la cantidad.", "OK");
                    return;
                }
            }
            else
            {
                await DisplayAlert("Error", "Debe ingresar un producto valido.", "OK");
            }
        }

        private async void ItemBorrar(object sender, EventArgs e)
        {
            bool answer = await DisplayAlert("Pregunta?", "¿Desea eliminar el registro seleccionado?", "si", "No");
            if (answer)
            {
                // The swipe item's binding context is the row it was shown on, and Remove takes
                // out the first row equal to it.
                var menu = (SwipeItem)sender;
                Cls_Materiales cls = (Cls_Materiales)menu.BindingContext;
                ItemsDetalles.Remove(cls);
                lsvDetalle.ItemsSource = null;
                lsvDetalle.ItemsSource = ItemsDetalles;
            }
        }

        private void lsvDetalle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

        }

        private async void BtnBuscaMaterial(object sender, EventArgs e)
        {
            txtCodigo.Text = null;
            TxtMaterial.Text = "";
            Tipo.Text = "";
            // The handler is attached before the push so it sees the search page close; it
            // detaches itself once that page pops.
            Application.Current.ModalPopping += HandleModalPopping;
            _myModalPage = new frm_Materiales_Requeridos();
            await Application.Current.MainPage.Navigation.PushModalAsync(_myModalPage);
        }

        private void HandleModalPopping(object sender, ModalPoppingEventArgs e)
        {
            // Other modal pages closing during this time are ignored.
            if (e.Modal == _myModalPage)
            {
                // Data stays null when the search page closes without a choice, leaving the fields
                // empty.
                if (_myModalPage.Data != null)
                {
                    Cls_Materiales material = _myModalPage.Data;
                    txtCodigo.Text = material.CodigoMaterial.ToString();
                    TxtMaterial.Text = material.Material.ToString();
                    Tipo.Text = material.Tipo.ToString();
                }
                _myModalPage = null;
                Application.Current.ModalPopping -= HandleModalPopping;
            }
        }

        private async void BTNGUARDA(object sender, EventArgs e)
        {
            // Data refers to the same list, not a copy.
            Data = ItemsDetalles;
            await Navigation.PopModalAsync();
        }

        private async void BtnImprimir(object sender, EventArgs e)
        {
            // Sin impresora se abre la página de impresoras, como en las remesas; luego se vuelve a presionar.
            if (App.UsuarioActualApp.IMPRESORA == null)
            {
                await Navigation.PushModalAsync(new PruebaImprimir());
                return;
            }
            ClsImpresion.ImprimelistaMateriales(ItemsDetalles, mensajeError);
        }
    }
}
