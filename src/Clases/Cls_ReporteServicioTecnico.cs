/*
 * Holds one technical service report for sqlite-net. It covers client contact data, the tank id,
 * capacity and serial, visit and crane slip numbers, and a visit type code. It also stores a gas
 * percentage, detail type codes, notes, arrival and departure times as text, the user, a date and
 * a PROCESADO flag. MotivoVisita turns the visit type code into an upper-case label and stores
 * nothing itself.
 */
using SQLite;
using System;

namespace TellaVik.Clases
{
    public class Cls_ReporteServicioTecnico
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string NombreCliente { get; set; }
        public string CodigoCliente { get; set; }
        public string Contacto { get; set; }
        public string Direccion { get; set; }
        public string Telefono { get; set; }
        public string Email { get; set; }
        public int Id_Tanque { get; set; }
        public string Capacidad { get; set; }
        public string Serie { get; set; }
        public string BoletaVisitaNO { get; set; }
        public string BoletaGruaNO { get; set; }
        public string ID_Tipo_Visita { get; set; }
        /// <summary>
        /// Each if compares against an exact string, and the codes are distinct, so at most one
        /// branch matches. For example, "26" gives MANTENIMIENTO, while " 26" or "026" give null,
        /// as does any code other than 25, 26, 27, 181, 182, 183 and 203, or a null code.
        /// </summary>
        public string MotivoVisita
        {
            get
            {
                string ResultadoMotivo = null;

                if (ID_Tipo_Visita == "25")
                {
                    ResultadoMotivo = "INSTALACIÓN";
                }
                if (ID_Tipo_Visita == "26")
                {
                    ResultadoMotivo = "MANTENIMIENTO";
                }
                if (ID_Tipo_Visita == "27")
                {
                    ResultadoMotivo = "INCIDENCIA";
                }
                if (ID_Tipo_Visita == "181")
                {
                    ResultadoMotivo = "RETIRO DE TANQUE";
                }
                if (ID_Tipo_Visita == "182")
                {
                    ResultadoMotivo = "ENTREGA DE TANQUE";
                }
                if (ID_Tipo_Visita == "183")
                {
                    ResultadoMotivo = "TRASLADO DE TANQUE";
                }
                if (ID_Tipo_Visita == "203")
                {
                    ResultadoMotivo = "TRASIEGO";
                }
                return ResultadoMotivo;
            }
        }
        public float PorcentajeGas { get; set; }
        public string ID_Tipos_Detalles { get; set; }
        public string Observaciones { get; set; }
        /// <summary>
        /// Arrival and departure times are plain strings, so no date parsing or order check happens
        /// here, whereas FechaHoy is a DateTime.
        /// </summary>
        public string Fecha_Hora_Llegada { get; set; }
        public string Fecha_Hora_Salida { get; set; }
        public string IDUSUARIOINTEGRADO { get; set; }
        public DateTime FechaHoy { get; set; }
        public bool PROCESADO { get; set; }
    }
}
