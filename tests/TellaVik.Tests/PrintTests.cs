/*
 * Tests of printing from the phone. The printer list comes from the PHONE_PRINTERS environment
 * variable, set per test, and each test goes through the printer page via ChoosePrinterThenTap,
 * which stores the choice on the local user and prints a test page. Printed output lands in the
 * log as "print <printer>:" followed by the text. The tests check the remittance ticket, both
 * remittance comparisons and the visit materials list.
 */
using System;
using System.IO;
using TellaVik.Clases;
using Xunit;

namespace TellaVik.Tests
{
    /// <summary>The phone knows two printers; the user has none chosen yet.</summary>
    public class PrintTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test's output starts in an empty log.
        /// </summary>
        readonly StringWriter log = new StringWriter();

        public PrintTests()
        {
            Harness.LogIn();
            // Comma-separated printer names, listed on the printer page in this order.
            Environment.SetEnvironmentVariable("PHONE_PRINTERS", "Zebra-01,Epson-02");
        }

        /// <summary>
        /// Clearing the variable after each test leaves no printer list behind.
        /// </summary>
        public void Dispose() => Environment.SetEnvironmentVariable("PHONE_PRINTERS", null);

        /// <summary>The first tap opens the printer page; the printer chosen there is the user's from then on.</summary>
        void ChoosePrinterThenTap(Phone.Phone phone, string button)
        {
            phone.Do("tap " + button);
            Assert.Contains("pick pickerImpresora:   {Zebra-01 | Epson-02}", phone.Screen());
            phone.Do("pick pickerImpresora Epson-02");
            phone.Do("tap Guardar");
            Assert.Contains("print Epson-02:\nPRUEBA DE IMPRESION", log.ToString());
            // Reads the stored choice straight from the local user row, blocking on the task.
            Assert.Equal("Epson-02", Harness.Database.Get_USUARIO_SQLITE_Async(0).Result.IMPRESORA);
            // With a printer now stored, the second tap prints the document itself.
            phone.Do("tap " + button);
        }

        [Fact]
        public void RemittanceTicketPrintsItsLines()
        {
            // The record is dated today because this test queries without choosing a date.
            var remesa = new Cls_Remesas_Cilindros { Tipo = "Salida", Fecha = DateTime.Today.AddHours(8), Procesado = true };
            Harness.Replace(remesa);
            Harness.Replace(new Cls_Remesas_Cilindros_Detalle { CodigoRemesa = remesa.ID, TipoCilindro = "Normal", Capacidad = "Q25", StatusCilindro = "Lleno", CantidadCilindros = 12 },
                new Cls_Remesas_Cilindros_Detalle { CodigoRemesa = remesa.ID, TipoCilindro = "Normal", Capacidad = "Q10", StatusCilindro = "Vacío", CantidadCilindros = 3 });
            using var phone = Harness.Start(log);
            phone.Do("menu Consultas varias");
            phone.Do("tap CONSULTA REMESAS");
            phone.Do("tap Consultar");
            phone.Do("row lsvDetalle 0");
            ChoosePrinterThenTap(phone, "Imp Cilindros");

            var ticket = $"print Epson-02:\nREMESA SALIDA N° {remesa.ID}\n";
            Assert.Contains(ticket, log.ToString());
            // Each line reads type, capacity, status and count, then the total 12 + 3 = 15.
            Assert.Contains("Normal Q25 Lleno: 12\nNormal Q10 Vacío: 3\nTotal cilindros: 15\n", log.ToString());
            // The same ticket is also found in printed.txt under Harness.Home.
            Assert.Contains(ticket, File.ReadAllText(Path.Combine(Harness.Home, ".local", "share", "printed.txt")));
        }

        [Fact]
        public void RemittanceComparisonsPrintPerCapacityAndPerCylinder()
        {
            var salida = new Cls_Remesas_Cilindros { Tipo = "Salida", HoraFecha = "2026-11-20 06:00:00", Fecha = new DateTime(2026, 11, 20, 6, 0, 0), Procesado = true };
            var llegada = new Cls_Remesas_Cilindros { Tipo = "Llegada", IdRemesa = "U01|2026-11-20 06:00:00|Llegada", Fecha = new DateTime(2026, 11, 20, 17, 0, 0), Procesado = true };
            Harness.Replace(salida, llegada);
            Harness.Replace(new Cls_Remesas_Cilindros_Detalle { CodigoRemesa = salida.ID, TipoCilindro = "Normal", Capacidad = "Q25", StatusCilindro = "Lleno", CantidadCilindros = 40 },
                new Cls_Remesas_Cilindros_Detalle { CodigoRemesa = llegada.ID, TipoCilindro = "Normal", Capacidad = "Q25", StatusCilindro = "Vacío", CantidadCilindros = 38 });
            using var phone = Harness.Start(log);
            phone.Do("menu Consultas varias");
            phone.Do("tap CONSULTA REMESAS");
            phone.Do("pick EntradaSalida Llegada");
            phone.Do("date FechaIngreso 2026-11-20");
            phone.Do("tap Consultar");
            phone.Do("swipe lsvDetalle 0 Comparar");
            phone.Do("answer si");
            ChoosePrinterThenTap(phone, "Imp Comparativa");
            // Before a compare mode is chosen, the print button produces no comparison.
            Assert.DoesNotContain("COMPARATIVA", log.ToString());
            phone.Do("tap Compara Envases");
            phone.Do("tap Imp Comparativa");
            Assert.Contains("COMPARATIVA DE ENVASES", log.ToString());
            // Arrival minus total: 38 − 40 = −2, with no recharge.
            Assert.Contains("Q25: Salida 40 Recarga 0 Total 40 Llegada 38 Diferencia -2", log.ToString());

            phone.Do("tap Compara Cilindros");
            phone.Do("tap Imp Comparativa");
            Assert.Contains("COMPARATIVA DE CILINDROS", log.ToString());
            // The empty Q25 arrival line matches no departure line, since the departure was full,
            // so it shows 38 − 0 = 38.
            Assert.Contains("Normal Q25 Vacío\nSalida 0 Recarga 0 Total 0 Llegada 38 Diferencia 38", log.ToString());
        }

        [Fact]
        public void VisitMaterialsListPrints()
        {
            // A catalogue material that the search lists as row 0.
            Harness.Replace(new Cls_Materiales { CodigoMaterial = 100, Material = "Tubo de cobre", Tipo = "Tubería" });
            using var phone = Harness.Start(log);
            phone.Do("menu VISITAS TÉCNICA");
            phone.Do("tap Agregar Material");
            phone.Do("tap buscar.png");
            phone.Do("row lsvDetalle 0");
            phone.Do("type txtcantidad 3");
            phone.Do("type TxtMedias metros");
            phone.Do("tap guardar.png");
            ChoosePrinterThenTap(phone, "imprimir.png");

            Assert.Contains("LISTA DE MATERIALES", log.ToString());
            // A line reads quantity, name, material code in brackets, then the unit typed.
            Assert.Contains("3 x Tubo de cobre (100) metros", log.ToString());
        }
    }
}
