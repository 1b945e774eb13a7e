/*
 * Describes a tank registration row for sqlite-net. It holds the client id and names, contract
 * number and status text, and the tank's brand, position, serial, litre capacity and maker. It
 * also stores two dates, the tank state, province, GPS text, route, user, device, a location
 * number, a cloud id and a PROCESADO flag.
 */
using SQLite;
using System;

namespace TellaVik.Clases
{
    public class Cls_Registra_Tanque
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string IdCliente { get; set; }
        public string NombreCliente { get; set; }
        public string NumeroContrato { get; set; }
        public string MarcaTanque { get; set; }
        public string Posicion { get; set; }
        public string SerieTanque { get; set; }
        public decimal CapacidadLitros { get; set; }
        public string Fabricante { get; set; }
        /// <summary>
        /// Both dates are non-nullable DateTime, so a date that was never set reads as
        /// DateTime.MinValue rather than null.
        /// </summary>
        public DateTime FechaFabricacion { get; set; }
        public DateTime FechaClave { get; set; }
        public string ContratoActivo { get; set; }
        public string EstadoTanque { get; set; }
        public string Provincia { get; set; }
        public bool PROCESADO { get; set; }
        public string GPS { get; set; }
        public string Ruta { get; set; }
        public string IdIntgrado { get; set; }
        public string IdDispositivo { get; set; }
        public int IdNube { get; set; }
        public int idUbicacion { get; set; }
        public string NombreComercial { get; set; }
    }
}
