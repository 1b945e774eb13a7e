/*
 * Carries a sync log entry with user, route, date, device and a type label. Unlike the row classes
 * beside it, it declares no primary key and has no ID of its own.
 */
using System;
using SQLite;
using Xamarin.Forms;

namespace TellaVik.Clases
{
    public class Cls_Bitacora_Sincronizacion
    {
        public string UsuarioIntGrado { get; set; }
        public string IdRutaIntegrado { get; set; }
        public DateTime Fecha { get; set; }
        public string IdDispositivo { get; set; }
        public string Tipo { get; set; }
    }
}
