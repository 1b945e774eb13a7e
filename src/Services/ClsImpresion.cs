/*
 * Builds each ticket as plain text and sends it to the printer set on the current user. Encabezado
 * starts every ticket with a title, the time from App.Database.GetAdjustedDateTime, the user's
 * name and a rule of 32 dashes. Each public method appends its own lines and passes the
 * StringBuilder to Imprime, which hands the text to the IImpresora registered with
 * DependencyService. The outcome comes back as the Entry's text: "Exito", or "error " followed by
 * a message.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TellaVik.Clases;
using Xamarin.Forms;

namespace TellaVik.Services
{
    /// <summary>
    /// Imprime los tiquetes en la impresora del usuario (App.UsuarioActualApp.IMPRESORA). Un fallo queda escrito en el
    /// Entry que se recibe, como DB_SQL hace con su mensaje.
    /// </summary>
    public static class ClsImpresion
    {
        public static void ImprimelistaMateriales(List<Cls_Materiales> items, Entry mensajeError)
        {
            var tiquete = Encabezado("LISTA DE MATERIALES");
            foreach (var material in items)
            {
                // One line per material: quantity, " x ", name, code in parentheses, then measure.
                tiquete.AppendLine(material.Cantidad + " x " + material.Material + " (" + material.CodigoMaterial + ") " + material.Medida);
            }
            Imprime(tiquete, mensajeError);
        }

        /// <summary>
        /// async void: the caller gets control back at the first await, before anything prints, and
        /// learns the outcome only through mensajeError.
        /// </summary>
        public static async void ImprimeRemesa(Entry mensajeError, int idRemesa, string tipo)
        {
            var tiquete = Encabezado("REMESA " + tipo.ToUpper() + " N° " + idRemesa);
            // Sums CantidadCilindros over all rows. Rows of 3 and 5 print their two lines and then
            // "Total cilindros: 8"; with no rows it prints "Total cilindros: 0".
            int total = 0;
            foreach (var detalle in await App.Database.GetRemesasDetallesAsync(idRemesa))
            {
                tiquete.AppendLine(detalle.TipoCilindro + " " + detalle.Capacidad + " " + detalle.StatusCilindro + ": " + detalle.CantidadCilindros);
                total = total + detalle.CantidadCilindros;
            }
            tiquete.AppendLine("Total cilindros: " + total);
            Imprime(tiquete, mensajeError);
        }

        /// <summary>La comparación por tipo y estado de cilindro.</summary>
        public static void ImprimelistaRemesaComparativa(List<Cls_Remesas_Cilindros_Detalle> items, Entry mensajeError)
        {
            // Only null stops here; an empty list still prints a ticket that holds only the
            // header.
            if (SinComparacion(items, mensajeError))
                return;
            var tiquete = Encabezado("COMPARATIVA DE CILINDROS");
            foreach (var detalle in items)
            {
                tiquete.AppendLine(detalle.TipoCilindro + " " + detalle.Capacidad + " " + detalle.StatusCilindro);
                tiquete.AppendLine(Comparacion(detalle));
            }
            Imprime(tiquete, mensajeError);
        }

        /// <summary>La comparación por capacidad de envase.</summary>
        public static void ImprimelistaRemesaComparativaEnvases(List<Cls_Remesas_Cilindros_Detalle> items, Entry mensajeError)
        {
            if (SinComparacion(items, mensajeError))
                return;
            var tiquete = Encabezado("COMPARATIVA DE ENVASES");
            foreach (var detalle in items)
            {
                tiquete.AppendLine(detalle.Capacidad + ": " + Comparacion(detalle));
            }
            Imprime(tiquete, mensajeError);
        }

        /// <summary>Sin haber escogido una comparación la lista aún no existe: no se imprime nada.</summary>
        static bool SinComparacion(List<Cls_Remesas_Cilindros_Detalle> items, Entry mensajeError)
        {
            if (items != null)
                return false;
            mensajeError.Text = "error Debe escoger una comparación.";
            return true;
        }

        /// <summary>
        /// Shared by both comparison tickets. The five figures are printed as stored on the row and
        /// are not computed here.
        /// </summary>
        static string Comparacion(Cls_Remesas_Cilindros_Detalle detalle) =>
            "Salida " + detalle.Salida + " Recarga " + detalle.Recarga + " Total " + detalle.Total + " Llegada " + detalle.Llegada + " Diferencia " + detalle.Diferencia;

        public static void ImprimePrueba(Entry mensajeError)
        {
            var tiquete = Encabezado("PRUEBA DE IMPRESION");
            tiquete.AppendLine("Impresora: " + App.UsuarioActualApp.IMPRESORA);
            Imprime(tiquete, mensajeError);
        }

        static StringBuilder Encabezado(string titulo)
        {
            var tiquete = new StringBuilder();
            tiquete.AppendLine(titulo);
            // Day/month/year with 24-hour time, taken from the database's adjusted clock rather
            // than DateTime.Now.
            tiquete.AppendLine("Fecha: " + App.Database.GetAdjustedDateTime().ToString("dd/MM/yyyy HH:mm"));
            tiquete.AppendLine("Usuario: " + App.UsuarioActualApp.nombre);
            tiquete.AppendLine(new string('-', 32));
            return tiquete;
        }

        static void Imprime(StringBuilder tiquete, Entry mensajeError)
        {
            try
            {
                // The printer name is read at each print, so a new IMPRESORA saved on the user
                // applies to the next ticket. An exception from the service lookup or from
                // Imprimir ends in the catch.
                DependencyService.Get<IImpresora>().Imprimir(App.UsuarioActualApp.IMPRESORA, tiquete.ToString());
                mensajeError.Text = "Exito";
            }
            catch (Exception ex)
            {
                mensajeError.Text = "error " + ex.Message;
            }
        }
    }
}
