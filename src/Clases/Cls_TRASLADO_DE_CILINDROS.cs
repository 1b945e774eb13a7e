/*
 * Stores one cylinder transfer as a SQLite row: who made it and when, origin and destination by
 * code and name, a separate DestinoFinal text, the route and the total litres.
 */
using System;

namespace TellaVik.Clases
{
    public class Cls_TRASLADO_DE_CILINDROS
    {
        /// <summary>
        /// The local key comes from SQLite on insert, kept apart from IdNubeEncabezado, which has
        /// no key attributes and is a plain field here.
        /// </summary>
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int ID { get; set; }
        public int IdNubeEncabezado { get; set; }
        public string UsuarioIntGrado { get; set; }
        public string Encargado { get; set; }
        public DateTime Fecha { get; set; }
        public string HoraFecha { get; set; }
        public string IdDispositivo { get; set; }
        public int CodigoOrigen { get; set; }
        public string NombreOrigen { get; set; }
        public string DestinoFinal { get; set; }
        public int CodigoDestino { get; set; }
        public string NombreDestino { get; set; }
        public string Ruta { get; set; }
        public float Cantidad_Litros { get; set; }
        public string Observaciones { get; set; }
        public bool Procesado { get; set; }
    }
}
