/*
 * A SQLite row for one client visit, holding contact and installation data, weekly consumption,
 * tank details, device and GPS text, and a comma-separated list of work codes.
 * ListaTrabajoRealizar rebuilds readable text from that list on every read.
 */
using System;

namespace TellaVik.Clases
{
    public class Cls_Visitas_ERP
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int ID { get; set; }
        public string UsuarioIntGrado { get; set; }
        public string NombreCliente { get; set; }
        public string IdCliente { get; set; }
        public string Contacto { get; set; }
        public string Telefono { get; set; }
        public string Email { get; set; }
        public string Direccion { get; set; }
        public string EstadoActualInstalacion { get; set; }
        public string ConsumoBTU { get; set; }
        public string TipoEquipos { get; set; }
        public string Requerimientos { get; set; }
        public string HorarioTrabajo { get; set; }

        public decimal ConsumoCilindrosSemanal { get; set; }

        public decimal Cilindros_Libras { get; set; }

        public DateTime Fecha { get; set; }
        public string ID_Caracteristicas_Lugar { get; set; }

        /// <summary>
        /// Comma-separated codes read by ListaTrabajoRealizar; only the exact tokens 90 to 95
        /// produce text.
        /// </summary>
        public string ID_Trabajo_Realizar { get; set; }

        public string duracion_Aproximada { get; set; }

        public int ID_Tanque { get; set; }

        public string Serie_Tanque { get; set; }

        public decimal Capacidad_Tanque { get; set; }

        public string IdDispositivo { get; set; }
        public string GPS { get; set; }
        public bool Procesado { get; set; }

        public string Observaciones { get; set; }

        public string ListaTrabajoRealizar
        {
            get
            {
                // Starts as null, so a null list, or one whose codes all go unmatched, returns
                // null rather than an empty string; the first += on null yields just the label.
                string Datos = null;

                if(ID_Trabajo_Realizar == null)
                {
                    return Datos;
                }
                // Split keeps spaces, so "90, 91" yields "90" and " 91", and the second token
                // matches no code.
                string[] Split = ID_Trabajo_Realizar.Split(',');

                foreach (string CadaID in Split)
                {
                    System.Console.WriteLine("<" + CadaID + ">");
                    // Each matched code appends its label plus a trailing " - ", so "90,94" gives
                    // "Colocación tanque - Cambio de tanque - " in list order, and a repeated code
                    // repeats its label.
                    if (CadaID == "90") { Datos += "Colocación tanque - "; }
                    if (CadaID == "91") { Datos += "Instalación tubería - "; }
                    if (CadaID == "92") { Datos += "Modificación tubería - "; }
                    if (CadaID == "93") { Datos += "Instalación Eléctrica - "; }
                    if (CadaID == "94") { Datos += "Cambio de tanque - "; }
                    if (CadaID == "95") { Datos += "Otros - "; }
                }

                return Datos;

            }
        }
    }
}
