/*
 * Describes one fuel supply row for sqlite-net. It holds the provider, a date and a preformatted
 * timestamp, the plate by text and by code, the user, litres, fuel type and notes. It also stores
 * GPS, mileage, a Maria value, the dispenser, driver, route and a Procesado flag.
 */
using SQLite;
using System;

namespace TellaVik.Clases
{
    public class Cls_Suministro_Combustible_Unidades
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string Proveedor { get; set; }
        /// <summary>
        /// Fecha and FechaHora are independent; the caller fills the DateTime and its text copy
        /// separately.
        /// </summary>
        public DateTime Fecha { get; set; }
        public string Nplaca { get; set; }
        public int CodigoPlaca { get; set; }
        /// <summary>
        /// Fecha y hora ya en formato string de la compra
        /// </summary>
        public string FechaHora { get; set; }
        public string UsuarioIntGrado { get; set; }
        public float CantidadLitros { get; set; }
        public string TipoCombustible { get; set; }
        public string Observaciones { get; set; }
        public bool Procesado { get; set; }
        public string GPS { get; set; }
        /// <summary>
        /// Kilometraje and Maria are floats, which keep about seven significant digits.
        /// </summary>
        public float Kilometraje { get; set; }
        public float Maria { get; set; }
        public string Dispensador { get; set; }
        public string Chofer { get; set; }
        public string Ruta { get; set; }                
    }
}
