/*
 * Declares the same columns as Cls_FLOTA in a class of its own. Because sqlite-net names a table
 * after its class by default, rows of the two classes live in separate tables.
 */
using SQLite;

namespace TellaVik.Clases
{
    public class Cls_FLOTA_TODAS
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        /// <summary>
        /// Uses the same types as Cls_FLOTA: a float company id, and text for year, date and
        /// capacity.
        /// </summary>
        public float ID_COMPANIA { get; set; }
        public int CODIGO { get; set; }
        public string NUMERO_UNIDAD { get; set; }
        public string RESPONSABLE { get; set; }
        public string PLACA { get; set; }
        public int ID_TIPO { get; set; }
        public string ANO { get; set; }
        public string MODELO { get; set; }
        public string FECHA_COMPRA { get; set; }
        public string ID_RUTA { get; set; }
        public string CAPACIDAD { get; set; }
        public int ID_UNIDAD { get; set; }
        public string MARCA { get; set; }
    }
}
