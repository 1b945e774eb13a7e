/*
 * Holds one client record for sqlite-net, with pricing, payment, contact and visit fields, and
 * adds three computed read-only properties. ColorRegistro turns the Factura, Visita and Descarga
 * counters into a colour name. LATITUD and LOGITUD split the COORDENADASGPS text at '|' into two
 * numbers. None of the three stores anything; each is worked out again on every read.
 */
using SQLite;
using System;
using System.Globalization;

namespace TellaVik.Clases
{
    public class Cls_CLIENTES
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string NOMBRE { get; set; }
        public string NOMBRE_COMERCIAL { get; set; }
        public string CODIGO { get; set; }
        public string ID_PRECIO { get; set; }
        public decimal DESCUENTO_FIJO { get; set; }
        public string ID_VENDEDOR { get; set; }
        public string IDENTIFICACION { get; set; }
        public string EMAIL { get; set; }
        public string COORDENADASGPS { get; set; }
        public string NOORDENCOMPRAACTUAL { get; set; }
        public string ID_FORMAOPAGO { get; set; }
        public double DIAS { get; set; }
        public bool ACTIVO { get; set; }
        public string ComentarioCXC { get; set; }
        public bool PermiteAnterior { get; set; }
        public bool REQUIERE_ORDEN_COMPRA { get; set; }
        public bool TRAMITA_EN_CAJA { get; set; }
        public bool PUSHALSERVIDOR { get; set; }
        public string OtrasSenas { get; set; }
        public string Telefono { get; set; }
        public string DiasVisita { get; set; }
        public double FConv { get; set; }
        public double FCorr { get; set; }
        public double UCaraA { get; set; }
        public double UCaraB { get; set; }
        public int TipoPiesCubicos { get; set; }
        public string Comodato { get; set; }
        public int Factura { get; set; }
        public int Descarga { get; set; }
        public int Visita { get; set; }
        /// <summary>
        /// Later checks overwrite earlier ones, so the order sets the priority: Descarga first,
        /// then Visita, then Factura. For example, Factura 1, Visita 2 and Descarga 0 give Orange,
        /// and any Descarga above 0 gives Green. When all three are zero or negative the result
        /// stays Red.
        /// </summary>
        public string ColorRegistro
        {
            get
            {
                string ColorResutlado = "Red";

                if (Factura > 0)
                    ColorResutlado = "Green";

                if (Visita > 0)
                    ColorResutlado = "Orange";

                if (Descarga > 0)
                    ColorResutlado = "Green";

                return ColorResutlado;
            }
        }
        public double LATITUD
        {
            get
            {
                // A null value, a missing part or text that is not a number is caught and gives 0.
                // The number is read with a point as decimal separator, whatever the device's culture.
                try
                {
                    // Empty text or "0" counts as having no coordinates; any other value is
                    // expected to hold two parts separated by '|'.
                    if (COORDENADASGPS == "" || COORDENADASGPS == "0")
                        return 0;
                    // Example: "LAT: 9.93|LONGI: -84.08" gives 9.93, taken from the first part
                    // once the "LAT: " prefix is removed.
                    return double.Parse(COORDENADASGPS.Split('|')[0].Replace("LAT: ", ""), CultureInfo.InvariantCulture);
                }
                catch
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Mirrors LATITUD, but reads the second part after '|' and strips "LONGI: ", so the
        /// example above gives -84.08. Text with no '|' makes index 1 out of range, and the catch
        /// turns that into 0.
        /// </summary>
        public double LOGITUD
        {
            get
            {
                try
                {
                    if (COORDENADASGPS == "" || COORDENADASGPS == "0")
                        return 0;
                    return double.Parse(COORDENADASGPS.Split('|')[1].Replace("LONGI: ", ""), CultureInfo.InvariantCulture);
                }
                catch
                {
                    return 0;
                }
            }
        }
    }
}
