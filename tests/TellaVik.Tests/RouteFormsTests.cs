/*
 * End-to-end tests for the route forms: info inicial, plate assignment, vehicle check, corrective
 * maintenance, fuel supply and cylinder remittances. Each test first seeds the local store and the
 * server database through Harness, then drives a simulated phone with text commands through
 * phone.Do. It reads alerts from the log writer or the screen, and each alert must be answered
 * before the next step. Finally it queries the server tables to prove the form both saved and sent
 * its record. The fixtures share one unit and one route, so the user, plate and route codes in the
 * expected rows trace back to them.
 */
using System;
using System.IO;
using System.Linq;
using TellaVik.Clases;
using Xunit;

namespace TellaVik.Tests
{
    public class RouteFormsTests
    {
        /// <summary>
        /// Shared unit fixture. RESPONSABLE matches the cedula that the other tests expect for the
        /// logged-in user, and CODIGO 7 with PLACA ABC123 are the values that the sent rows must
        /// carry.
        /// </summary>
        static readonly Cls_FLOTA Unidad7 = new Cls_FLOTA { CODIGO = 7, NUMERO_UNIDAD = "U-7", PLACA = "ABC123", RESPONSABLE = "101110111" };
        /// <summary>
        /// Shared route fixture. The forms send its codes (R1, D1), not its names, as the
        /// remittance and maintenance assertions show.
        /// </summary>
        static readonly Cls_RUTAS RutaNorte = new Cls_RUTAS { CODIGORUTA = "R1", NOMBRERUTA = "Ruta Norte", CODIGOCEDI = "D1", NOMBRECEDI = "Cedi Central" };

        [Fact]
        public void StartOfShiftSavesAndSendsTheUnitAndKilometres()
        {
            Harness.LogIn();
            Harness.Replace(Unidad7);
            Harness.Replace<Cls_Info_Inicial>();
            // Emptying the server table lets the Single() below see only the row sent by this
            // test.
            Harness.Sql("TOMZAPP", "DELETE FROM ZenletixApp_Info_Inicial_Cilindros_Granel");
            var log = new StringWriter();
            using var phone = Harness.Start(log);
            phone.Do("menu Info Inicial");
            phone.Do("type txtKMI 15000");
            // Tapping Siguiente before a unit is picked must raise the fleet alert, and nothing is
            // checked on the server until the alert is answered and a unit chosen.
            phone.Do("tap Siguiente");
            Assert.Contains("alert Alert: Seleccionar Flota", log.ToString());
            phone.Do("answer OK");
            phone.Do("pick ComboFlota U-7");
            phone.Do("tap Siguiente");

            // The plate and CodigoFlota come from the picked unit, the typed 15000 arrives as a
            // decimal, and TIPO and UsuarioIntGrado are filled in without being typed.
            Assert.Equal(new object[] { "ABC123", 15000m, "TellaVik", "U01", 7 },
                Harness.Sql("TOMZAPP", "SELECT Nplaca, KMInicial, TIPO, UsuarioIntGrado, CodigoFlota FROM ZenletixApp_Info_Inicial_Cilindros_Granel").Single());
            // The saved line formats kilometres with grouping and two decimals (15000 becomes
            // 15,000.00) and ends in "on", showing the record is already marked processed after
            // the send.
            Assert.Contains("Numero de Placa: ABC123 | Kilometraje inicial: 15,000.00 | Procesado: | on", phone.Screen());
        }

        [Fact]
        public void AssignPlateGivesTheUnitToTheUserAndRefreshesTheFleet()
        {
            Harness.LogIn();
            Harness.Replace<Cls_FLOTA>();
            Harness.Sql("TOMZAPP", "DELETE FROM ZenletixApp_FLOTA");
            // Unit 9 starts with an empty RESPONSABLE, so only the assignment step can put a
            // cedula there.
            Harness.Sql("TOMZAPP", "INSERT INTO ZenletixApp_FLOTA (ID_COMPANIA, CODIGO, NUMERO_UNIDAD, RESPONSABLE, PLACA) VALUES (1, 9, 'U-9', '', 'QQQ111')");
            var log = new StringWriter();
            using var phone = Harness.Start(log);
            phone.Do("menu Info Inicial");
            phone.Do("tap buscar.png");
            // A plate that is not in the server table must give the invalid-plate alert and leave
            // RESPONSABLE unchanged.
            phone.Do("type TxtBuscarFlota NOEXISTE");
            phone.Do("tap Asignar");
            Assert.Contains("alert Alert: Número de placa invalida", log.ToString());
            phone.Do("answer OK");
            phone.Do("type TxtBuscarFlota QQQ111");
            phone.Do("tap Asignar");
            phone.Do("answer OK");

            // The assignment writes the logged-in user's cedula to the server, and the fleet combo
            // is reloaded so the newly owned unit U-9 appears in it.
            Assert.Equal("101110111", Harness.Sql("TOMZAPP", "SELECT RESPONSABLE FROM ZenletixApp_FLOTA WHERE PLACA = 'QQQ111'").Single()[0]);
            Assert.Contains("combo ComboFlota:   {U-9}", phone.Screen());
        }

        [Fact]
        public void VehicleCheckSavesAndSendsTheTickedItemsAndNotes()
        {
            Harness.LogIn();
            Harness.Replace(Unidad7);
            Harness.Sql("TOMZAPP", "DELETE FROM ZenletixApp_Verificacion_Instalacion_Vehicular");
            using var phone = Harness.Start();
            phone.Do("menu Info Inicial");
            phone.Do("pick ComboFlota U-7");
            phone.Do("tap Verificación Vehicular");
            phone.Do("check che58");
            phone.Do("check che96");
            phone.Do("check che101");
            phone.Do("type TxtObservaciones Llanta trasera gastada");
            phone.Do("tap save.png");
            phone.Do("answer OK");

            // The ticked boxes are stored as one string of their numbers in reverse tick order,
            // each followed by a comma: ticking 58, 96, 101 gives "101,96,58,".
            Assert.Equal(new object[] { "U01", 7, "ABC123", "101,96,58,", "Llanta trasera gastada" },
                Harness.Sql("TOMZAPP", "SELECT UsuarioIntGrado, Flota, Placa, ID_Tipo_verificacion, Observaciones FROM ZenletixApp_Verificacion_Instalacion_Vehicular").Single());
            // Every local check row must be flagged PROCESADO once the send succeeds.
            Assert.All(Harness.Local<Cls_Verificacion_Instalacion_Vehicular>("SELECT * FROM Cls_Verificacion_Instalacion_Vehicular"), v => Assert.True(v.PROCESADO));
        }

        [Fact]
        public void MaintenanceRequestIsSavedAndSent()
        {
            Harness.LogIn();
            Harness.Replace(Unidad7);
            Harness.Replace(RutaNorte);
            Harness.Replace(new Cls_Tipo_Trabajo { CODIGO = 1, NOMBRE = "Frenos", DESCRIPCION = "Cambio de frenos" });
            Harness.Sql("TOMZAPP", "DELETE FROM ZenletixApp_TRABAJOS_REALIZAR");
            using var phone = Harness.Start();
            phone.Do("menu Mantenimiento correctivo");
            phone.Do("type TxtKilometraje 120500");
            phone.Do("pick ComboRuta Ruta Norte");
            phone.Do("pick Combotrabajo Cambio de frenos");
            phone.Do("pick ComboFlota U-7");
            phone.Do("type TxtComentario Chillan al frenar");
            phone.Do("tap save.png");
            phone.Do("answer OK");

            var sent = Harness.Sql("TOMZAPP", "SELECT KILOMETRAJE, ID_TRABAJO, ID_FLOTA, COMENTARIO, ID_SOLICITO, IDENTIFICACION_SOLICITO, RUTA, CEDI, FECHA FROM ZenletixApp_TRABAJOS_REALIZAR").Single();
            // Only the first eight columns are compared exactly: the trabajo, flota, route and
            // cedi are stored as codes. ID_SOLICITO and IDENTIFICACION_SOLICITO come from the
            // logged-in user. FECHA is checked by date alone because the time of saving varies.
            Assert.Equal(new object[] { 120500m, 1, 7, "Chillan al frenar", "U01", "101110111", "R1", "D1" }, sent.Take(8));
            Assert.Equal(DateTime.Today, ((DateTime)sent[8]).Date);
        }

        [Fact]
        public void FuelSupplyChecksItsFieldsThenIsSavedAndSent()
        {
            Harness.LogIn();
            Harness.Replace(new Cls_FLOTA_TODAS { CODIGO = 7, NUMERO_UNIDAD = "U-7", PLACA = "ABC123" });
            Harness.Replace(new Cls_Proveedores { Codigo = 60, NOMBRE = "Gasolinera Uno" });
            Harness.Replace(new Cls_Tipo_Combustible { Codigo = 50, NOMBRE = "Diésel" });
            Harness.Sql("TOMZAPP", "DELETE FROM ZenletixApp_Suministro_Combustible_Unidades");
            var log = new StringWriter();
            using var phone = Harness.Start(log);
            phone.Do("menu SUMINISTRO COMBUSTIBLE");
            // "type TxtChofer" with no text leaves the driver empty. The checks fire in the order
            // driver, fleet, quantity, and each one blocks the save until its alert is answered.
            phone.Do("type TxtChofer");
            phone.Do("tap save.png");
            Assert.Contains("alert Alert: Debe ingresar al Chofer.", log.ToString());
            phone.Do("answer OK");
            phone.Do("type TxtChofer Luis Solís");
            phone.Do("type TxtRuta R1");
            phone.Do("tap save.png");
            Assert.Contains("alert Alert: Seleccionar Flota", log.ToString());
            phone.Do("answer OK");
            phone.Do("pick ComboFlota U-7");
            phone.Do("pick ComboProveedor Gasolinera Uno");
            phone.Do("tap save.png");
            Assert.Contains("alert Alert: Debe ingresar una cantidad valida.", log.ToString());
            phone.Do("answer OK");
            phone.Do("type TxtCantidadLitros 80.5");
            phone.Do("pick ComboTipoCombustible Diésel");
            phone.Do("type TxtKilometraje 98000");
            phone.Do("type TxtMaria 55");
            phone.Do("tap save.png");
            phone.Do("answer OK");

            // Dispensador is the logged-in user's name rather than a typed value, and "80.5"
            // litres arrives as the decimal 80.5.
            Assert.Equal(new object[] { "Ana Mora", "Luis Solís", "R1", "ABC123", 7, "Gasolinera Uno", 80.5m, "Diésel", 98000m, 55m },
                Harness.Sql("TOMZAPP", "SELECT Dispensador, Chofer, Ruta, Nplaca, CodigoPlaca, Proveedor, CantidadLitros, TipoCombustible, Kilometraje, Maria FROM ZenletixApp_Suministro_Combustible_Unidades").Single());
        }

        [Fact]
        public void SalidaRemittanceLoadsTheRoutesListTakesLinesAndSendsItWithItsInicial()
        {
            Harness.LogIn();
            Harness.Replace(Unidad7);
            Harness.Replace(RutaNorte);
            Harness.Replace(new Cls_CAPACIDAD_CILINDROS { Codigo = 1, NOMBRE = "Q25", Equivalencia = 11.5 });
            Harness.Replace(new Cls_TIPO_CILINDRO_REMESA { Codigo = 30, NOMBRE = "Gas LP" });
            Harness.Replace<Cls_Remesas_Cilindros>();
            Harness.Replace<Cls_Remesas_Cilindros_Detalle>();
            Harness.Sql("TOMZAPP", "DELETE FROM ZenletixApp_Remesa_Cilindros; DELETE FROM ZenletixApp_Remesa_Cilindros_Detalles; DELETE FROM ZenletixApp_INFO_INICIAL_REMESAS");
            // Only the R1 row (40) belongs to the picked route; the R2 row with 99 must never
            // reach the screen or the sent remittance.
            Harness.Sql("TOMZAPP", "INSERT INTO ZenletixApp_INFO_INICIAL_REMESAS VALUES ('R1', 'Gas LP', 'Q25', 'Lleno', 40), ('R2', 'Gas LP', 'Q25', 'Lleno', 99)");
            using var phone = Harness.Start();
            phone.Do("menu Remesas Cilindros");
            phone.Do("pick ComboFlota U-7");
            phone.Do("pick ComboRuta Ruta Norte");
            phone.Do("pick EntradaSalida Salida");
            // Refreshing with Salida selected and answering si loads the route's list from the
            // server, so the R1 line appears before any line is added by hand.
            phone.Do("tap refrescar.png");
            phone.Do("answer si");
            Assert.Contains("Tipo Cilindros: Gas LP | Capacidad: Q25 | Status: Lleno | 40", phone.Screen());
            phone.Do("tap Agregar");
            phone.Do("pick pickerTipo Gas LP");
            phone.Do("pick pickerCapacidad Q25");
            phone.Do("pick pickerStatus Vacío");
            phone.Do("type txtCantidad 12");
            phone.Do("tap Guardar");
            phone.Do("tap save.png");
            phone.Do("answer OK");

            // Rows are ordered by header ID, then status. The Salida header carries the loaded
            // Lleno 40 line and the added Vacío 12 line. A second header of type Inicial carries
            // only the loaded line.
            var remesas = Harness.Sql("TOMZAPP", @"SELECT r.Tipo, r.Ruta, r.Nplaca, d.TipoCilindro, d.Capacidad, d.StatusCilindro, d.CantidadCilindros
                FROM ZenletixApp_Remesa_Cilindros r JOIN ZenletixApp_Remesa_Cilindros_Detalles d ON d.IdNubeEncabezado = r.ID ORDER BY r.ID, d.StatusCilindro");
            Assert.Equal(new[]
            {
                new object[] { "Salida", "R1", "ABC123", "Gas LP", "Q25", "Lleno", 40 },
                new object[] { "Salida", "R1", "ABC123", "Gas LP", "Q25", "Vacío", 12 },
                new object[] { "Inicial", "R1", "ABC123", "Gas LP", "Q25", "Lleno", 40 },
            }, remesas);
        }
    }
}
