/*
 * Shows the detail rows of one change record. The caller sets EncabezadoCambios, which becomes the
 * binding context; each time the page appears, it reads an id from TXTID, loads the matching
 * details from App.Database and lists them in lsvDetalle.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using TellaVik.Clases;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Data.Common;
using DevExpress.XamarinForms.Editors;
using Xamarin.CommunityToolkit.Extensions;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_Consulta_Confirmacion_Cambios_Detalles : ContentPage
    {
        
        public List<Cls_VALIDAR_CAMBIOS_DETALLES> ItemsDetalles { get; set; }
        public Frm_Consulta_Confirmacion_Cambios_Detalles()
        {
            InitializeComponent();
            
        }
        /// <summary>
        /// Set this before the page appears, since OnAppearing binds it.
        /// </summary>
        public Clases.Cls__VALIDAR_CAMBIOS EncabezadoCambios;
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            BindingContext = EncabezadoCambios;

            // int.Parse throws if TXTID's text is empty or not an integer, and the query reruns on
            // every appearance.
            ItemsDetalles = await App.Database.GetCambiosDetallesAsync(int.Parse(TXTID.Text));

            lsvDetalle.ItemsSource = ItemsDetalles;
            
            
        }

        private void lsvDetalle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

        }
    }
}
