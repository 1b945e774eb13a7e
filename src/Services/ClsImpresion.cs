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
                tiquete.AppendLine(material.Cantidad + " x " + material.Material + " (" + material.CodigoMaterial + ") " + material.Medida);
            }
            Imprime(tiquete, mensajeError);
        }

        static StringBuilder Encabezado(string titulo)
        {
            var tiquete = new StringBuilder();
            tiquete.AppendLine(titulo);
            tiquete.AppendLine("Fecha: " + App.Database.GetAdjustedDateTime().ToString("dd/MM/yyyy HH:mm"));
            tiquete.AppendLine("Usuario: " + App.UsuarioActualApp.nombre);
            tiquete.AppendLine(new string('-', 32));
            return tiquete;
        }

        static void Imprime(StringBuilder tiquete, Entry mensajeError)
        {
            try
            {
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
