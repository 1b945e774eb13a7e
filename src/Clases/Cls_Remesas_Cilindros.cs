/*
 * Describes a cylinder remittance header row for sqlite-net. It holds user, a date with a text
 * timestamp, device, GPS, plate by text and by code, route, type and a text IdRemesa. It also
 * carries four flags: Procesado, Cerrado, Cambios and Produccion.
 */
using SQLite;
using System;
using Xamarin.Forms;

namespace TellaVik.Clases
{
    public class Cls_Remesas_Cilindros
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string UsuarioIntGrado { get; set; }
        public DateTime Fecha { get; set; }
        public string HoraFecha { get; set; }
        public string IdDispositivo { get; set; }
        public string GPS { get; set; }
        public bool Procesado { get; set; }
        public string Nplaca { get; set; }
        public int CodigoPlaca { get; set; }
        public string Ruta { get; set; }
        public string Tipo { get; set; }
        /// <summary>
        /// Each bool flag starts as false on a new instance until the caller sets it.
        /// </summary>
        public bool Cerrado { get; set; }
        public string IdRemesa { get; set; }
        public bool Cambios { get; set; }
        public bool Produccion { get; set; }        
    }
}
