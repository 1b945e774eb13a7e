using SQLite;

namespace TellaVik.Clases
{
    /// <summary>
    /// A file attached to a record. The bytes are stored inline in the SQLite row, so large images
    /// make the local database grow.
    /// </summary>
    public class Cls_Archivos_Adjuntos
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        /// <summary>
        /// Two separate links: one to a general record, one to a technical service report.
        /// </summary>
        public int CodigoRegistro { get; set; }
        public int CodigoRegistroServicioTecnico { get; set; }
        public string FileName { get; set; }
        public string Tipo { get; set; }
        public byte[] Imagen { get; set; }
        /// <summary>
        /// Indica si las hoja fue procesadas en el sincronizador
        /// </summary>
        public bool PROCESADO { get; set; }
        /// <summary>
        /// Id de la imagen guardada en la nube
        /// </summary>
        public int CodigoNube { get; set; }
    }
}
