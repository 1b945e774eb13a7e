/*
 * A SQLite row giving a cylinder type, capacity, count and ValidarCambio flag, matched to a
 * Cls__VALIDAR_CAMBIOS row through the shared IdNubeEncabezadoRemesa value.
 */
namespace TellaVik.Clases
{
    public class Cls_VALIDAR_CAMBIOS_DETALLES
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int ID { get; set; }
        public int IdNubeEncabezadoRemesa { get; set; }
        public string TipoCilindro { get; set; }
        public string Capacidad { get; set; }
        public int CantidadCilindros { get; set; }
        public bool ValidarCambio { get; set; }
    }
}
