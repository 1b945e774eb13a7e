/*
 * Describes one fleet unit row for sqlite-net, with company, code, unit number, person
 * responsible, plate, type, year, model, purchase date, route, capacity, unit id and brand.
 */
using SQLite;

namespace TellaVik.Clases
{
    public class Cls_FLOTA
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        /// <summary>
        /// ID_COMPANIA is a float, and year, purchase date and capacity are text, so they keep
        /// whatever form they are given; no parsing happens here.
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
