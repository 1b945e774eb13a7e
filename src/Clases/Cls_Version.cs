/*
 * A parameter name and its value as plain strings, with no SQLite key attributes.
 */
namespace TellaVik.Clases
{
    public class Cls_Version
    {        
        public string PARAMETRO { get; set; }
        public string VALOR { get; set; }
    }
}
