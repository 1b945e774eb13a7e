/*
 * A SQLite row for one advisor visit to a client: contact details, BTU consumption, equipment and
 * business type, tank count, priority, yes/no answers on permit and operation, competitor, device
 * and GPS text.
 */
using System;

namespace TellaVik.Clases
{
    public class Cls_Visita_Asesoras
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int ID { get; set; }
        public string UsuarioIntGrado { get; set; }
        public string NombreCliente { get; set; }
        public string Contacto { get; set; }
        public string Direccion { get; set; }
        public string Telefono { get; set; }
        public string Email { get; set; }
        public string ConsumoBTU { get; set; }
        public DateTime Fecha { get; set; }
        public string TipoEquipos { get; set; }
        public string TipoNegocio { get; set; }
        public int CantidadTanques { get; set; }
        public string Prioridad { get; set; }
        /// <summary>
        /// Patente and Funcionamiento are booleans, so each answer is yes or no with no unanswered
        /// state.
        /// </summary>
        public bool Patente { get; set; }
        public bool Funcionamiento { get; set; }
        public string Competencia { get; set; }
        public string IdDispositivo { get; set; }
        public string GPS { get; set; }
        public bool Procesado { get; set; }
        public string Observaciones { get; set; }
    }
}
