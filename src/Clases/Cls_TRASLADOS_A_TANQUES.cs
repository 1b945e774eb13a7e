/*
 * Holds one transfer of liquid from an origin to a destination as a SQLite row. Each end is named
 * by code and name. It records the litres moved, the origin's fill percentage after the move, and
 * the destination's fill percentage before and after.
 */
using System;

namespace TellaVik.Clases
{
    public class Cls_TRASLADOS_A_TANQUES
    {
        /// <summary>
        /// SQLite assigns this key on insert because of the auto-increment attribute.
        /// </summary>
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int ID { get; set; }
        public string UsuarioIntGrado { get; set; }
        public string Encargado { get; set; }
        public DateTime Fecha { get; set; }
        public string HoraFecha { get; set; }
        public string IdDispositivo { get; set; }
        public int CodigoOrigen { get; set; }
        public string NombreOrigen { get; set; }
        public int CodigoDestino { get; set; }
        public string NombreDestino { get; set; }
        public string NumeroFacturaCompra { get; set; }
        public float Cantidad_Litros { get; set; }
        public float PorcentajeFinalOrigen { get; set; }
        public float PorcentajeInicialDestino { get; set; }
        public float PorcentajeFinalDestino { get; set; }
        public string Observaciones { get; set; }
        public bool Procesado { get; set; }
        public int CodigoFlota { get; set; }
        public string PLACA { get; set; }
        public string Tipo { get; set; }
    }
}
