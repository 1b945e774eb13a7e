using System;
using System.Collections.Generic;
using System.Transactions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TellaVik.Clases;
using System.Collections.ObjectModel;
using DevExpress.XamarinForms.DataGrid;

namespace TellaVik.Views
{
    //Esta pantalla se uso para visualizar catalogos de la base local, solo usado al inicio del proyecto para pruebas y no se ha desactivado
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class frmVerCatalogos : ContentPage
    {
        //Se cargan las tablas para ver los catalogos
        public List<Cls_Conexion> ItemsConexion { get; set; }
        public frmVerCatalogos()
        {
            InitializeComponent();
        }
        //Se carga la tabla a visualizar
        private async void CargaTabla(object sender, EventArgs e)
        {
            // Only "Cls_Conexion" loads data. Any other selection leaves the grid on its previous
            // source and still resizes its columns.
            if (((sender as Picker).SelectedItem).ToString() == "Cls_Conexion")
            {
                ItemsConexion = await App.Database.GetListaServidorAsync();
                grid.ItemsSource = ItemsConexion;
            }

            grid.RefreshData();

            //Se visualiza con un tamaño de columna de 300
            foreach (GridColumn gridColumn in (Collection<GridColumn>)this.grid.Columns)
            {
                gridColumn.Width = 300.0;
                // Comparing the upper-cased caption hides the column whatever casing the generated
                // caption has.
                if (gridColumn.Caption.ToUpper() == "ID_COMPANIA")
                {
                    gridColumn.IsVisible = false;
                }

            }
        }
    }
}
