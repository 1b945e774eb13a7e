// The phone's printer, registered with DependencyService as the Android head registers its devices:
// the printers it knows are those named in the setting PHONE_PRINTERS ("name,name"); a printed
// ticket shows on the screen and is added to printed.txt in the app's home.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TellaVik.Services;

namespace Phone
{
    sealed class Printer : IImpresora
    {
        readonly TextWriter output;

        public Printer(TextWriter output) => this.output = output;

        public List<string> Impresoras() => Known.ToList();

        static string[] Known => (Environment.GetEnvironmentVariable("PHONE_PRINTERS") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);

        public void Imprimir(string impresora, string tiquete)
        {
            if (!Known.Contains(impresora))
                throw new InvalidOperationException($"la impresora '{impresora}' no está conectada");
            var printout = $"print {impresora}:\n{tiquete}";
            output.WriteLine(printout);
            File.AppendAllText(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "printed.txt"), printout + "\n");
        }
    }
}
