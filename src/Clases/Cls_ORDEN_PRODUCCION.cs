/*
 * Describes a production order row for sqlite-net. It records user, person in charge, a date with
 * a text timestamp, device, and the origin by code and name. It also holds litre amounts, the
 * final origin percentage, notes, a Procesado flag, the carreta by code and name, route, final
 * destination, a remittance header id and a Sugerido text.
 */
using SQLite;
using System;

namespace TellaVik.Clases
{
    public class Cls_ORDEN_PRODUCCION
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string UsuarioIntGrado { get; set; }
        public string Encargado { get; set; }
        public DateTime Fecha { get; set; }
        public string HoraFecha { get; set; }
        public string IdDispositivo { get; set; }
        public int CodigoOrigen { get; set; }
        public string NombreOrigen { get; set; }
        /// <summary>
        /// Litres appear twice, as the float Cantidad_Litros and the double Litros, and this class
        /// does not derive one from the other.
        /// </summary>
        public float Cantidad_Litros { get; set; }        
        public double Litros { get; set; }
        public float PorcentajeFinalOrigen { get; set; }
        public string Observaciones { get; set; }
        public bool Procesado { get; set; }
        public int CodigoCarreta { get; set; }
        public string NombreCarreta { get; set; }
        public string Ruta { get; set; }
        public string DestinoFinal { get; set; }
        public int IdNubeEncabezadoRemesa { get; set; }
        public string Sugerido { get; set; }
    }
}
