/*
 * Describes one inventory adjustment row for sqlite-net. It records who made the adjustment, when,
 * and on which device. It names the destination by code and by name, and holds an add-or-subtract
 * marker, a litre amount, and the destination percentages before and after.
 */
using SQLite;
using System;

namespace TellaVik.Clases
{
    public class Cls_Ajuste_Inventario
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string UsuarioIntGrado { get; set; }
        public string Encargado { get; set; }
        /// <summary>
        /// Fecha keeps the date as a DateTime, while HoraFecha holds a separate text copy; nothing
        /// here keeps the two in step.
        /// </summary>
        public DateTime Fecha { get; set; }
        public string HoraFecha { get; set; }
        public string IdDispositivo { get; set; }
        public int CodigoDestino { get; set; }
        public string NombreDestino { get; set; }
        public string Suma_Resta { get; set; }
        public float Cantidad_Litros { get; set; }
        public float PorcentajeFinalDestino { get; set; }
        public float PorcentajeInicialDestino { get; set; }
        public string Observaciones { get; set; }
        public bool Procesado { get; set; }
    }
}
