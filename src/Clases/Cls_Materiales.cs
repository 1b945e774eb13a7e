/*
 * Describes a material row for sqlite-net, with a material code, name, Cedula, type texts, an
 * integer quantity, a measure text and an ID_Visita number.
 */
using SQLite;

namespace TellaVik.Clases
{
    public class Cls_Materiales
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public int CodigoMaterial { get; set; }
        public string Material { get; set; }
        public string CedulaMaterial { get; set; }
        public string Tipo { get; set; }
        public string TipoMaterial { get; set; }
        public int Cantidad { get; set; }
        public int ID_Visita { get; set; }
        public string Medida { get; set; }
    }
}
