/*
 * Shows the detail lines of one cylinder remittance: when the page appears it binds the header,
 * loads the lines by the ID in TXTID, and fills two summary labels with 25 lb cylinder totals. For
 * arrivals ("Llegada") it also shows a liquid-settlement summary, and Comparativa looks up the
 * matching outgoing remittance into the static RemesaSalida. Printing goes straight to
 * ClsImpresion when the current user has a printer; otherwise a PruebaImprimir modal is pushed,
 * and a ModalPopping handler subscribed just before it reads the modal's result and unsubscribes.
 */
using System;
using System.Collections.Generic;
using TellaVik.Clases;
using TellaVik.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_Consulta_Remesas_Detalles : ContentPage
    {
        public List<Cls_Remesas_Cilindros_Detalle> ItemsDetalles { get; set; }
        /// <summary>
        /// Header shown by the page; it must be set before the page appears, since OnAppearing
        /// makes it the BindingContext.
        /// </summary>
        public Cls_Remesas_Cilindros EncabezadoRemesas;
        /// <summary>
        /// Static, so the outgoing remittance found by Comparativa is shared by every instance of
        /// this page and outlives it.
        /// </summary>
        public static Cls_Remesas_Cilindros RemesaSalida;
        /// <summary>
        /// Printer-setup modal currently open, kept so the ModalPopping handler can tell it apart
        /// from other modals.
        /// </summary>
        PruebaImprimir _myModalPageGuardaImpresora;

        public Frm_Consulta_Remesas_Detalles()
        {
            InitializeComponent();            
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            BindingContext = EncabezadoRemesas;
            // Runs on every appearance, so the list reloads each time; TXTID.Text must parse as an
            // integer or int.Parse throws.
            ItemsDetalles = await App.Database.GetRemesasDetallesAsync(int.Parse(TXTID.Text));
            lsvDetalle.ItemsSource = ItemsDetalles;
            // Both summaries read ItemsDetalles, so they must run after the await has filled it.
            CantidadQ25();
            LiquidaLiquidos();
        }
        private void lsvDetalle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            
        }

        async void Comparativa(object sender, EventArgs e)
        {
            if (TxtTipo.Text == "Llegada")
            {
                // IdRemesa is split on '|', and the second part is read as the outgoing
                // remittance's date and time; a value without '|' throws and falls into the catch.
                var valores = IdRemesa.Text.Split('|');
                try
                {
                    var fechaHora = valores[1];
                    // A null result makes RemesaSalida.ID throw, which the catch turns into the
                    // same alert.
                    RemesaSalida = await App.Database.Get_Remesa_Ultima_Salida_Async(fechaHora);
                    var salida = RemesaSalida.ID;
                    var LlegaId = int.Parse(TXTID.Text);
                }
                catch
                {
                    await DisplayAlert("Alert", "Invalido", "OK");
                }
            }
            else
            {
                await DisplayAlert("Alert", "Invalido", "OK");
            }
        }

        public void CantidadQ25()
        {
            int q25 = 0;
            int accesorios = 0;
            int cambiosq25 = 0;
            int revisionq25 = 0;
            foreach (var l in ItemsDetalles)
            {
                if (l.Capacidad == "Q25" || l.Capacidad == "Q25R")
                {
                    q25 = q25 + l.CantidadCilindros;
                }
                if (l.Capacidad == "Q25R")
                {
                    cambiosq25 = 0;
                    revisionq25 = 0;
                    if (l.TipoCilindro == "Revisión")
                    {
                        revisionq25 = revisionq25 + l.CantidadCilindros;
                        accesorios = accesorios + l.CantidadCilindros;
                    }
                    if (l.TipoCilindro == "Cambios")
                    {
                        cambiosq25 = cambiosq25 + l.CantidadCilindros;
                        accesorios = accesorios + l.CantidadCilindros;
                    }
                    // cambiosq25 and revisionq25 are this line's share, so each Q25R line counts
                    // once. Example: a Cambios line of 3 then a plain line of 5 adds 3+3-3=3,
                    // then 5, so accesorios is 8.
                    accesorios = accesorios + l.CantidadCilindros - cambiosq25 - revisionq25;
                }
            }
            // The "n2" format shows whole counts with two decimals and culture group separators,
            // so 1234 appears as 1,234.00 under en-US.
            TxtSumaQ25.Text = "Total Envases 25lb: " + q25.ToString("n2") + "   Accesorios: " + accesorios.ToString("n2");
        }

        public void LiquidaLiquidos()
        {
            if (TxtTipo.Text == "Llegada")
            {
                Txtliquidarliquidos.IsVisible = true;
            }
            int q25 = 0;
            int cambiosq25 = 0;
            int revisionq25 = 0;
            int cantidadllenosq25 = 0;
            foreach (var l in ItemsDetalles)
            {
                if (l.Capacidad == "Q25" || l.Capacidad == "Q25R")
                {
                    q25 = q25 + l.CantidadCilindros;
                    if (l.TipoCilindro == "Revisión")
                    {
                        revisionq25 = revisionq25 + l.CantidadCilindros;
                    }
                    if (l.TipoCilindro == "Cambios")
                    {
                        cambiosq25 = cambiosq25 + l.CantidadCilindros;
                    }
                    // Full Revisión and Cambios lines are already counted in their own totals, so
                    // they are left out here to avoid subtracting them twice below.
                    if (l.StatusCilindro == "Lleno" && l.TipoCilindro != "Revisión" && l.TipoCilindro != "Cambios")
                    {
                        cantidadllenosq25 = cantidadllenosq25 + l.CantidadCilindros;
                    }
                }
            }
            // Leaves the plain 25 lb cylinders not marked Lleno. Example: plain Lleno 4, Revisión
            // 2, Cambios 1 and plain Vacío 6 give 13 - 4 - 1 - 2 = 6.
            q25 = q25 - cantidadllenosq25 - cambiosq25 - revisionq25;
            Txtliquidarliquidos.Text = "Liquidación de líquidos: " +
                "\nTotal 25lb: " + q25.ToString("n2") + "   Revisión: " + revisionq25.ToString("n2") +
                "\nClindros Llenos: " + cantidadllenosq25.ToString("n2") + "   Cambios: " + cambiosq25.ToString("n2");
        }

        void HandleModalPoppingGuardaImpresora(System.Object sender, Xamarin.Forms.ModalPoppingEventArgs e)
        {
            // ModalPopping fires for every modal in the app, so only this page's printer modal is
            // handled.
            if (e.Modal == _myModalPageGuardaImpresora)
            {
                var datos = _myModalPageGuardaImpresora.Data.IMPRESORA;
                _myModalPageGuardaImpresora = null;
                // Pairs with the subscription in BtnImpCilindros, so each push adds one handler
                // and each matching pop removes it.
                Application.Current.ModalPopping -= HandleModalPoppingGuardaImpresora;
            }
        }

        private async void BtnImpCilindros(System.Object sender, System.EventArgs e)
        {
            // With no printer saved for the user, this press only opens the setup modal and prints
            // nothing.
            if (App.UsuarioActualApp.IMPRESORA == null)
            {
                Application.Current.ModalPopping += HandleModalPoppingGuardaImpresora;
                _myModalPageGuardaImpresora = new PruebaImprimir();
                await Navigation.PushModalAsync(_myModalPageGuardaImpresora);
            }
            else
            {
                // Prints the remittance by its numeric ID and its type text.
                Services.ClsImpresion.ImprimeRemesa(mensajeError, int.Parse(TXTID.Text), TxtTipo.Text);
            }
        }
    }
}
