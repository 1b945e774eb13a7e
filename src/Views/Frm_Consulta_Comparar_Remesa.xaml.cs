/*
 * Compares cylinder counts for one date and time across three remittances: the latest departure
 * remittance, an arrival remittance whose id is typed into TXTID, and an optional recharge
 * remittance. The date and time come from the second '|' field of IdRemesa. Two button handlers
 * fill ItemsDetalles, one grouped by capacity for the containers list and one by type, capacity
 * and status for the cylinders list. Each row gets Salida, Llegada, Recarga, Total and Diferencia,
 * the list is bound, and the Q25 total is refreshed. Comparativa prints whichever layout is
 * visible, or first opens PruebaImprimir when the user has no printer stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using TellaVik.Services;
using TellaVik.Clases;
using Xamarin.Forms.Xaml;
using SignaturePad.Forms;
using SQLite;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_Consulta_Comparar_Remesa : ContentPage
    {
        /// <summary>
        /// Static, so every instance of this page shares them, and each comparison run overwrites
        /// them.
        /// </summary>
        public static Cls_Remesas_Cilindros RemesaSalida;
        public static Cls_Remesas_Cilindros RemesaRecarga;
        /// <summary>
        /// The printer-selection modal, non-null only while it is open; the popping handler
        /// recognises it by reference.
        /// </summary>
        PruebaImprimir _myModalPageGuardaImpresora;

        /// <summary>
        /// Holds the rows from the last compare button pressed; printing and CantidadQ25 both read
        /// it.
        /// </summary>
        public List<Cls_Remesas_Cilindros_Detalle> ItemsDetalles { get; set; }
        public Cls_Remesas_Cilindros EncabezadoRemesas;
        public Frm_Consulta_Comparar_Remesa()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Rebound on every appearance, so a header assigned after construction but before
            // display still reaches the bindings.
            this.BindingContext = EncabezadoRemesas;

        }

        private async void HandleModalPoppingGuardaImpresora(object sender, ModalPoppingEventArgs e)
        {
            // ModalPopping is raised for every modal in the app, so only the pop of our own
            // printer page is handled.
            if (e.Modal == _myModalPageGuardaImpresora)
            {
                string Impresora = _myModalPageGuardaImpresora.Data.IMPRESORA;
                _myModalPageGuardaImpresora = null;
                // Unsubscribing here keeps the subscription added on each print attempt without a
                // printer from piling up.
                Application.Current.ModalPopping -= HandleModalPoppingGuardaImpresora;
            }
        }

        private async void Comparativa(object sender, EventArgs e)
        {
            // With no printer stored, nothing is printed this time; the user picks one in the
            // modal and must press print again.
            if (App.UsuarioActualApp.IMPRESORA == null)
            {
                // Subscribed before the push so the later pop of this modal is caught.
                Application.Current.ModalPopping += HandleModalPoppingGuardaImpresora;
                _myModalPageGuardaImpresora = new PruebaImprimir();
                await Navigation.PushModalAsync(_myModalPageGuardaImpresora);
                return;
            }

            // The visible list picks the print layout; BtnComparaEnvases shows ListaEnvases and
            // btnComparaCilindros shows ListaCilindros.
            if (ListaEnvases.IsVisible==true)
            {
                ClsImpresion.ImprimelistaRemesaComparativaEnvases(ItemsDetalles, mensajeError);
            }
            else
            {
                ClsImpresion.ImprimelistaRemesaComparativa(ItemsDetalles, mensajeError);
            }
        }

        private async void BtnComparaEnvases(object sender, EventArgs e)
        {
            // Views switch before the queries, so the layout changes even if the comparison then
            // fails.
            ListaEnvases.IsVisible = true; 
            ListaCilindros.IsVisible = false;
            string[] Valores = IdRemesa.Text.Split('|');
            try
            {
                // Text such as "A|B" gives "B"; text with no '|' throws here and ends in the alert
                // below.
                string FechaHora = Valores[1];
                // -1 marks that no recharge remittance was found for this date and time.
                var IdRemesaRecarga = -1;
                RemesaSalida = await App.Database.Get_Remesa_Ultima_Salida_Async(FechaHora);

                // The lookup key is user id, date and time, and the word Recarga joined by '|',
                // e.g. user 7 and "B" give "7|B|Recarga".
                RemesaRecarga = await App.Database.Get_Remesa_Ultima_Recarga_Async(App.UsuarioActualApp.IDUSUARIOINTEGRADO + "|" + FechaHora + "|Recarga");

                if (RemesaRecarga != null)
                {
                    IdRemesaRecarga = RemesaRecarga.ID;
                }

                // When no departure remittance exists, RemesaSalida is null, this throws, and the
                // catch shows the alert.
                int IdRemesaSalida = RemesaSalida.ID;
                // Non-numeric TXTID text throws a FormatException, which is reported through the
                // same alert.
                int IdRemesaLlegada = int.Parse(TXTID.Text);

                ItemsDetalles = await App.Database.DevuelveComparativa(IdRemesaSalida, IdRemesaLlegada);

                foreach (var itemdetalle in ItemsDetalles)
                {
                    // Each count sums CantidadCilindros over the matching detail rows of one
                    // remittance, e.g. rows of 3 and 4 give 7.
                    var Query = await App.Database.DevuelveCantidadRemesa(itemdetalle.Capacidad, IdRemesaSalida);

                    if (Query.Count != 0)
                    {
                        itemdetalle.Salida = Query.Sum(r => r.CantidadCilindros);
                    }
                    else
                    {
                        itemdetalle.Salida = 0;
                    }

                    Query = await App.Database.DevuelveCantidadRemesa(itemdetalle.Capacidad, IdRemesaLlegada);

                    if (Query.Count != 0)
                    {
                        itemdetalle.Llegada = Query.Sum(r => r.CantidadCilindros);
                    }
                    else
                    {
                        itemdetalle.Llegada = 0;
                    }

                    // With a recharge, Total is Salida plus the recharge count; Salida 10,
                    // recharge 5 and Llegada 14 give Total 15 and Diferencia -1.
                    if (IdRemesaRecarga != -1)
                    {
                        Query = await App.Database.DevuelveCantidadRemesa(itemdetalle.Capacidad, IdRemesaRecarga);

                        if (Query.Count != 0)
                        {
                            itemdetalle.Recarga = Query.Sum(r => r.CantidadCilindros);
                        }
                        else
                        {
                            itemdetalle.Recarga = 0;
                        }

                        Query = await App.Database.DevuelveCantidadRemesa(itemdetalle.Capacidad, IdRemesaRecarga);

                        if (Query.Count != 0)
                        {
                            itemdetalle.Total = itemdetalle.Salida + Query.Sum(r => r.CantidadCilindros);
                        }
                        else
                        {
                            itemdetalle.Total = itemdetalle.Salida;
                        }
                        itemdetalle.Diferencia = itemdetalle.Llegada - itemdetalle.Total;
                    }
                    else
                    {
                        // Without a recharge, Salida 10 and Llegada 12 give Total 10 and
                        // Diferencia 2.
                        itemdetalle.Total = itemdetalle.Salida;
                        itemdetalle.Diferencia = itemdetalle.Llegada - itemdetalle.Total;
                        itemdetalle.Recarga = 0;
                    }
                }
                lsvDetalle.ItemsSource = ItemsDetalles;

                CantidadQ25();
            }
            catch (Exception ex) { await DisplayAlert("Alert", "Error al comparar: " + ex.Message, "OK"); }
        }

        /// <summary>
        /// Same flow as BtnComparaEnvases, but rows are keyed by TipoCilindro, Capacidad and
        /// StatusCilindro, and the recharge id, possibly -1, is also passed to the row query.
        /// </summary>
        private async void btnComparaCilindros(object sender, EventArgs e)
        {
            ListaEnvases.IsVisible = false;
            ListaCilindros.IsVisible = true;
            string[] Valores = IdRemesa.Text.Split('|');
            try
            {
                
                string FechaHora = Valores[1];
                var IdRemesaRecarga = -1;
                RemesaSalida = await App.Database.Get_Remesa_Ultima_Salida_Async(FechaHora);

                RemesaRecarga = await App.Database.Get_Remesa_Ultima_Recarga_Async(App.UsuarioActualApp.IDUSUARIOINTEGRADO + "|" + FechaHora + "|Recarga");

                if (RemesaRecarga != null)
                {
                    IdRemesaRecarga = RemesaRecarga.ID;
                }

                int IdRemesaSalida = RemesaSalida.ID;
                int IdRemesaLlegada = int.Parse(TXTID.Text);

                ItemsDetalles = await App.Database.DevuelveComparativaCilindros(IdRemesaSalida, IdRemesaLlegada, IdRemesaRecarga);

                foreach (var itemdetalle in ItemsDetalles)
                {
                    // Counts match on all three keys, so rows of the same capacity with different
                    // type or status stay separate.
                    var Query = await App.Database.DevuelveCantidadRemesa(itemdetalle.TipoCilindro,itemdetalle.Capacidad,itemdetalle.StatusCilindro, IdRemesaSalida);

                    if (Query.Count != 0)
                    {
                        itemdetalle.Salida = Query.Sum(r => r.CantidadCilindros);
                    }
                    else
                    {
                        itemdetalle.Salida = 0;
                    }

                    Query = await App.Database.DevuelveCantidadRemesa(itemdetalle.TipoCilindro, itemdetalle.Capacidad, itemdetalle.StatusCilindro, IdRemesaLlegada);

                    if (Query.Count != 0)
                    {
                        itemdetalle.Llegada = Query.Sum(r => r.CantidadCilindros);
                    }
                    else
                    {
                        itemdetalle.Llegada = 0;
                    }

                    if (IdRemesaRecarga != -1)
                    {
                        Query = await App.Database.DevuelveCantidadRemesa(itemdetalle.TipoCilindro, itemdetalle.Capacidad, itemdetalle.StatusCilindro, IdRemesaRecarga);

                        if (Query.Count != 0)
                        {
                            itemdetalle.Recarga = Query.Sum(r => r.CantidadCilindros);
                        }
                        else
                        {
                            itemdetalle.Recarga = 0;
                        }

                        Query = await App.Database.DevuelveCantidadRemesa(itemdetalle.TipoCilindro, itemdetalle.Capacidad, itemdetalle.StatusCilindro, IdRemesaRecarga);

                        if (Query.Count != 0)
                        {
                            itemdetalle.Total = itemdetalle.Salida + Query.Sum(r => r.CantidadCilindros);
                        }
                        else
                        {
                            itemdetalle.Total = itemdetalle.Salida;
                        }
                        itemdetalle.Diferencia = itemdetalle.Llegada - itemdetalle.Total;
                    }
                    else
                    {
                        itemdetalle.Total = itemdetalle.Salida;
                        itemdetalle.Diferencia = itemdetalle.Llegada - itemdetalle.Total;
                        itemdetalle.Recarga = 0;
                    }
                }
                // Bound to the cylinders list rather than lsvDetalle, matching the view made
                // visible above.
                lsvDetalleCilindros.ItemsSource = ItemsDetalles;

                CantidadQ25();

            }
            catch (Exception ex) { await DisplayAlert("Alert", "Error al comparar: " + ex.Message, "OK"); }
        }

        /// <summary>
        /// Adds CantidadCilindros, not Salida or Llegada, for rows whose Capacidad is exactly "Q25"
        /// or "Q25R"; rows Q25 with 3, Q25R with 2 and Q45 with 8 give 5.
        /// </summary>
        public void CantidadQ25()
        {
            int CantidadQ25 = 0;
            foreach (var cilindro in ItemsDetalles)
            {
                // The comparison is exact and case-sensitive, so "q25" or a padded value is not
                // counted.
                if (cilindro.Capacidad == "Q25" || cilindro.Capacidad=="Q25R")
                {
                    CantidadQ25 = CantidadQ25 + cilindro.CantidadCilindros;
                }
            }
            TxtSumaQ25.Text=CantidadQ25.ToString();
        }
    }
}
