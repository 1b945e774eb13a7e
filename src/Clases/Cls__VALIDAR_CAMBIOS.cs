/*
 * Header row in SQLite for a change validation on a route, with user, date, device, notes and a
 * Procesado flag; its IdNubeEncabezadoRemesa matches Cls_VALIDAR_CAMBIOS_DETALLES rows.
 */
using System;

namespace TellaVik.Clases
{
    public class Cls__VALIDAR_CAMBIOS
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int ID { get; set; }
        public string Ruta { get; set; }
        public string UsuarioIntGrado { get; set; }
        public DateTime Fecha { get; set; }
        public string IdDispositivo { get; set; }
        public string Observaciones { get; set; }
        public int IdNubeEncabezadoRemesa { get; set; }
        public bool Procesado { get; set; }
    }
}
