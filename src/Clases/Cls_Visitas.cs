/*
 * A visit with client data, weekly cylinder consumption, cylinder pounds, site features, work IDs,
 * duration and tank capacity; unlike most classes here it carries no SQLite key attributes.
 */
namespace TellaVik.Clases
{
    public class Cls_Visitas
    { 
        public int CodigoVisita { get; set; }
        public string CodigoCliente { get; set; }
        public string NombreCliente { get; set; }
        public string Direccion { get; set; }
        public string Correo { get; set; }
        public float ConsumoCilindrosSemanal { get; set; }
        public float CilindrosLibras { get; set; }
        public string ID_Caracteristicas_Lugar { get; set; }
        public string ID_Trabajos { get; set; }
        public string Otros { get; set; }
        public string DuracionAproximada { get; set; }

        public int CapacidadTanque { get; set; }

        /// <summary>
        /// VBClinte and VBTecnico are bytes, so each holds 0 to 255.
        /// </summary>
        public byte VBClinte { get; set; }

        public byte VBTecnico { get; set; }                
    }
}
