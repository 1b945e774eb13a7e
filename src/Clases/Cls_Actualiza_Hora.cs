/*
 * Defines a sqlite-net row that stores one integer count under an auto-assigned key.
 */
using Xamarin.Forms;
using SQLite;

namespace TellaVik.Clases
{
    public class Cls_Actualiza_Hora
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public int CantidadHoras { get; set; }
    }
}
