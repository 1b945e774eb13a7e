namespace TellaVik.Services
{
    /// <summary>
    /// La impresora del teléfono; cada plataforma registra la suya en DependencyService.
    /// </summary>
    public interface IImpresora
    {
        void Imprimir(string impresora, string tiquete);
    }
}
