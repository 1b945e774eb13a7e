using System.Collections.Generic;

namespace TellaVik.Services
{
    /// <summary>
    /// La impresora del teléfono; cada plataforma registra la suya en DependencyService.
    /// </summary>
    public interface IImpresora
    {
        /// <summary>Las impresoras que el teléfono conoce.</summary>
        List<string> Impresoras();

        void Imprimir(string impresora, string tiquete);
    }
}
