/*
 * Describes one purchase row for sqlite-net. It records user, device, driver, a date with a text
 * timestamp, and the plate and cistern, each by name and code. It also holds the invoice number,
 * notes, quantity, price and density figures, and a destination warehouse code.
 */
using System;
using SQLite;

namespace TellaVik.Clases
{
    public class Cls_Compras_RECOPE
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string UsuarioIntGrado { get; set; }
        public string IdDispositivo { get; set; }
        public string Chofer { get; set; }
        public DateTime Fecha { get; set; }
        public string HoraFecha { get; set; }
        public bool Procesado { get; set; }
        public string Nplaca { get; set; }
        public int CodigoPlaca { get; set; }
        public string Cisterna { get; set; }
        public int CodigoCisterna { get; set; }
        public string NumeroFactura { get; set; }
        public string Observaciones { get; set; }
        /// <summary>
        /// Kilos, price per kilo, litres, total and density are independent floats. None is
        /// computed here, so each holds whatever the caller stores.
        /// </summary>
        public float Cantidad_Kilos { get; set; }
        public float Precio_X_Kilo { get; set; }
        /// <summary>
        /// Cantidad de litros que se subieron al tanque
        /// </summary>
        public float Cantidad_Litros { get; set; }
        public float Precio_Total { get; set; }
        public float Densidad { get; set; }
        public int BodegaDestino { get; set; }
    }
}
