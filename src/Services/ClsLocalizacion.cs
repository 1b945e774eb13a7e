namespace TellaVik.Services
{
    /// <summary>
    /// Una posición GPS en grados, en las mismas unidades que Cls_CLIENTES.LATITUD y LOGITUD.
    /// </summary>
    public class ClsLocalizacion
    {
        public double LATITUD { get; set; }
        public double LONGITUD { get; set; }
    }
}
