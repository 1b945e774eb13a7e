/*
 * Describes a starting record for sqlite-net. It holds the plate by text and by code, initial
 * kilometres, and up to two helpers, each with a name, id and Cedula. It also stores an initial
 * reading and percentage, a type, date, route, user, version text, and the SINCRONIZADO and
 * Procesado flags.
 */
using SQLite;
using System;
using Xamarin.Forms;

namespace TellaVik.Clases
{
    public class Cls_Info_Inicial
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string Nplaca { get; set; }
        public int CodigoPlaca { get; set; }
        /// <summary>
        /// KMInicial, Lect_Inicial and P_Inicial use decimal, so they keep exact decimal digits,
        /// unlike the float amounts in the other row classes.
        /// </summary>
        public decimal KMInicial { get; set; }
        public string AYUDANTE { get; set; }
        public int IDAYUDANTE1 { get; set; }
        /// <summary>
        /// Cedulas are stored as int, so a leading zero is lost: 0123 is kept as 123.
        /// </summary>
        public int CEDULA_AYUDANTE1 { get; set; }
        public string AYUDANTE2 { get; set; }
        public int IDAYUDANTE2 { get; set; }
        public int CEDULA_AYUDANTE2 { get; set; }
        public decimal Lect_Inicial { get; set; }
        public decimal P_Inicial { get; set; }
        public string TIPO { get; set; }
        public DateTime Date { get; set; }
        public bool SINCRONIZADO { get; set; }
        public string Ruta { get; set; }
        public bool Procesado { get; set; }
        public string UsuarioIntGrado { get; set; }
        public string Version { get; set; }
    }

}
