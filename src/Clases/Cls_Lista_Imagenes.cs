/*
 * Wraps one image byte array; it carries no SQLite attributes and no key.
 */
namespace TellaVik.Clases
{
    public class Cls_Lista_Imagenes
    {
        public byte[] Imagen { get; set; }
    }
}
