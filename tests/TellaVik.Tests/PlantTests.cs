/*
 * End-to-end tests of the inventory-control pages. AtThePlant seeds the local warehouses, a
 * cylinder capacity with its litre equivalence and a cylinder type, starts the phone and opens one
 * page; each test then drives that page with text commands. Server tables are prepared and checked
 * with raw SQL through Harness.Sql, and each expected figure can be traced from the seeded
 * capacities, percentages and equivalences. AddLine enters one cylinder line through the line
 * form, and the checks on refusals read either the phone's log or its screen.
 */
using System;
using System.IO;
using System.Linq;
using TellaVik.Clases;
using Xunit;

namespace TellaVik.Tests
{
    public class PlantTests
    {
        /// <summary>The plant's warehouses on the phone, as a sync leaves them, and the plant menu open.</summary>
        static Phone.Phone AtThePlant(string page, StringWriter log = null)
        {
            Harness.LogIn();
            // Codes 3, 4, 6 and 7 come back as the origin, destination, tank and warehouse codes
            // in the server rows. The capacities 50000 and 20000 feed the litre results of the
            // adjustment and transfer tests.
            Harness.Replace(new Cls_lista_Bodegas { CodigoCisterna = 3, Nombre = "Tanque Planta", Tipo = "Bodega", Capacidad = 50000 },
                new Cls_lista_Bodegas { CodigoCisterna = 4, Nombre = "Cisterna 1", Tipo = "Cisterna", Capacidad = 20000 },
                new Cls_lista_Bodegas { CodigoCisterna = 6, Nombre = "Carreta A", Tipo = "Carreta" },
                new Cls_lista_Bodegas { CodigoCisterna = 7, Nombre = "Piso 1", Tipo = "Piso" });
            // Q25 is worth 11.5 litres a cylinder; the production-order and cylinder-transfer
            // litres are multiples of it.
            Harness.Replace(new Cls_CAPACIDAD_CILINDROS { Codigo = 1, NOMBRE = "Q25", Equivalencia = 11.5 });
            Harness.Replace(new Cls_TIPO_CILINDRO_REMESA { Codigo = 30, NOMBRE = "Normal" });
            // When a log is given, alerts are written into it as "alert Alert: ..." lines, which
            // some tests search.
            var phone = Harness.Start(log);
            phone.Do("menu Control de Inventario");
            phone.Do("tap " + page);
            return phone;
        }

        /// <summary>
        /// Fills the line form with a Normal Q25 cylinder of the given status and quantity; it
        /// relies on the type and capacity that AtThePlant seeded.
        /// </summary>
        static void AddLine(Phone.Phone phone, string status, int quantity)
        {
            phone.Do("tap Agregar");
            phone.Do("pick pickerTipo Normal");
            phone.Do("pick pickerCapacidad Q25");
            phone.Do("pick pickerStatus " + status);
            phone.Do("type txtCantidad " + quantity);
            phone.Do("tap Guardar");
        }

        [Fact]
        public void RecopePurchaseComputesLitresAndPriceRefusesARepeatedInvoiceAndIsSent()
        {
            // Fleet unit code 11 and destination warehouse 40 are seeded for the pickers. A
            // processed local purchase with invoice F-001 is there to trip the repeated-invoice
            // check.
            Harness.Replace(new Cls_FLOTA_TODAS { CODIGO = 11, NUMERO_UNIDAD = "C-11", PLACA = "CAB011", ID_TIPO = 204 });
            Harness.Replace(new Cls_BODEGA_DESTINO_REMESA { Codigo = 40, NOMBRE = "Bodega A" });
            Harness.Replace(new Cls_Compras_RECOPE { NumeroFactura = "F-001", Fecha = new DateTime(2026, 12, 1), Precio_Total = 100, Procesado = true });
            // The local driver list is emptied and the server gets exactly one driver, so after
            // the refresh row 0 is that driver. The server purchase table is emptied too, leaving
            // the local F-001 as the only earlier copy of that number.
            Harness.Replace<Cls_Choferes>();
            Harness.Sql("TOMZAPP", "DELETE FROM ZenletixApp_Compras_RECOPE; DELETE FROM ZenletixApp_Choferes; INSERT INTO ZenletixApp_Choferes VALUES ('Luis Solís', '202220222')");
            var log = new StringWriter();
            using var phone = AtThePlant("COMPRAS A RECOPE", log);
            phone.Do("tap buscar.png");
            phone.Do("tap refrescar.png");
            phone.Do("row lsvDetalle 0");
            phone.Do("pick ComboFlota C-11");
            phone.Do("pick ComboCisterna Cisterna 1");
            phone.Do("pick ComboBodegaDestino Bodega A");
            phone.Do("type TxtKilos 10000");
            phone.Do("type TxtDensidad 540");
            phone.Do("type TxtPrecioTotal 3500000");
            // Every field but the invoice number is filled, so the first save stops on the missing
            // invoice.
            phone.Do("tap save.png");
            Assert.Contains("alert Alert: Debe ingresar el número de factura.", log.ToString());
            phone.Do("answer OK");
            phone.Do("type TxtNumeroFactura F-001");
            phone.Do("tap save.png");
            Assert.Contains("alert Alert: Numero de factura ya existe en el sistema", log.ToString());
            phone.Do("answer OK");
            phone.Do("type TxtNumeroFactura F-002");
            var screen = phone.Screen();
            // Litres are kilos over density in kilograms per litre: 10000 / 0.540 = 18518.519,
            // shown to three decimals.
            Assert.Contains("entry TxtLitros: 18518.519", screen);
            // Price per kilo is total over kilos: 3500000 / 10000 = 350.
            Assert.Contains("entry TxtPrecio_x_Kilo: 350", screen);
            // An empty value leaves the total blank, which the next save rejects.
            phone.Do("type TxtPrecioTotal");
            phone.Do("tap save.png");
            Assert.Contains("alert Alert: Debe ingresar el precio total.", log.ToString());
            phone.Do("answer OK");
            phone.Do("type TxtPrecioTotal 3500000");
            // A lone dot counts as no quantity, like an empty field.
            phone.Do("type TxtKilos .");
            phone.Do("tap save.png");
            Assert.Contains("alert Alert: Debe ingresar la cantidad en Kilos.", log.ToString());
            phone.Do("answer OK");
            phone.Do("type TxtKilos 10000");
            phone.Do("tap save.png");
            phone.Do("answer OK");

            // The sent row keeps litres at two decimals (18518.52) and carries the unit and the
            // tank both as name and as code.
            Assert.Equal(new object[] { "Luis Solís", "F-002", "CAB011", 11, "Cisterna 1", 4, 40, 10000m, 350m, 18518.52m, 3500000m, 540m },
                Harness.Sql("TOMZAPP", @"SELECT Chofer, NumeroFactura, Nplaca, CodigoPlaca, Cisterna, CodigoCisterna, BodegaDestino, Cantidad_Kilos, Precio_X_Kilo,
                    Cantidad_Litros, Precio_Total, Densidad FROM ZenletixApp_Compras_RECOPE").Single());
        }

        [Fact]
        public void TransferBetweenTanksComputesLitresAndIsSent()
        {
            Harness.Sql("TOMZAPP", "DELETE FROM ZenletixApp_TRASLADOS_A_TANQUES");
            using var phone = AtThePlant("TRASLADO A TANQUE");
            phone.Do("type TxtEncargado Pedro Rojas");
            phone.Do("pick ComboCisternaOrigen Tanque Planta - Bodega");
            phone.Do("pick ComboCisternaDestino Cisterna 1 - Cisterna");
            phone.Do("type TxtPorcentajeOrigen 60");
            phone.Do("type TxtPorcentajeInicial 10");
            phone.Do("type TxtPorcentajeDestino 85");
            // The result equals the destination's capacity times the rise in its level: 20000 ×
            // (85 − 10) / 100 = 15000.
            Assert.Contains("entry TxtLitros: 15000", phone.Screen());
            // The computed litres can be overwritten; a lone dot is refused on save.
            phone.Do("type TxtLitros .");
            phone.Do("tap save.png");
            Assert.Contains("Debe ingresar la cantidad de litros.", phone.Screen());
            phone.Do("answer OK");
            phone.Do("type TxtLitros 15000");
            phone.Do("tap save.png");
            phone.Do("answer OK");

            // Origin and destination are sent as codes 3 and 4, next to the three percentages as
            // typed.
            Assert.Equal(new object[] { "Pedro Rojas", 3, 4, 15000m, 60m, 10m, 85m },
                Harness.Sql("TOMZAPP", "SELECT Encargado, CodigoOrigen, CodigoDestino, Cantidad_Litros, PorcentajeFinalOrigen, PorcentajeInicialDestino, PorcentajeFinalDestino FROM ZenletixApp_TRASLADOS_A_TANQUES").Single());
        }

        [Fact]
        public void TankReadingIsSent()
        {
            Harness.Sql("TOMZAPP", "DELETE FROM ZenletixApp_Corte_De_Tanques");
            using var phone = AtThePlant("CORTES DE TANQUES");
            phone.Do("type TxtEncargado Pedro Rojas");
            phone.Do("pick ComboCisterna Tanque Planta");
            // A lone dot in the percentage is refused before anything is sent.
            phone.Do("type txtPorcentaje .");
            phone.Do("tap save.png");
            Assert.Contains("Debe ingresar el porcentaje.", phone.Screen());
            phone.Do("answer OK");
            phone.Do("type txtPorcentaje 47.5");
            phone.Do("tap save.png");
            phone.Do("answer OK");

            // The percentage keeps its decimal, and the row carries the user code U01.
            Assert.Equal(new object[] { "Pedro Rojas", 3, 47.5m, "U01" },
                Harness.Sql("TOMZAPP", "SELECT Encargado, CodigoTanque, Porcentaje, UsuarioIntGrado FROM ZenletixApp_Corte_De_Tanques").Single());
        }

        [Fact]
        public void ProductionOrderTakesAPendingArrivalItsChangesAndNewLinesAndMarksItProduced()
        {
            // The server holds two arrivals on route R1: 70, not yet produced, and 71, already
            // produced, so the pending list offers 70 alone. Arrival 70 brought 10 empty and 2
            // full Normal Q25 plus 3 empty Cambios Q25. Its change validation has 2 cylinders with
            // the last flag set and 1 without.
            Harness.Sql("TOMZAPP", @"DELETE FROM ZenletixApp_Remesa_Cilindros; DELETE FROM ZenletixApp_Remesa_Cilindros_Detalles; DELETE FROM ZenletixApp_VALIDAR_CAMBIOS_DETALLES;
                DELETE FROM ZenletixApp_ORDEN_PRODUCCION; DELETE FROM ZenletixApp_ORDEN_PRODUCCION_DETALLES; DELETE FROM ZenletixApp_CilindrosEquivalencias;
                INSERT INTO ZenletixApp_CilindrosEquivalencias VALUES (1, 'Q25', 11.5);
                INSERT INTO ZenletixApp_Remesa_Cilindros (ID, UsuarioIntGrado, HoraFecha, Tipo, Ruta, Cambios, Produccion) VALUES (70, 'U02', '2026-12-12 17:00:00', 'Llegada', 'R1', 1, 0),
                    (71, 'U02', '2026-12-11 17:00:00', 'Llegada', 'R1', 1, 1);
                INSERT INTO ZenletixApp_Remesa_Cilindros_Detalles (IdNubeEncabezado, TipoCilindro, Capacidad, StatusCilindro, CantidadCilindros)
                    VALUES (70, 'Normal', 'Q25', 'Vacío', 10), (70, 'Normal', 'Q25', 'Lleno', 2), (70, 'Cambios', 'Q25', 'Vacío', 3);
                INSERT INTO ZenletixApp_VALIDAR_CAMBIOS_DETALLES VALUES (70, 'Cambios', 'Q25', 2, 1), (70, 'Cambios', 'Q25', 1, 0)");
            using var phone = AtThePlant("ORDEN DE PRODUCCIÓN");
            phone.Do("type TxtRutaFiltro R1");
            phone.Do("tap Consultar Ordenes pendientes");
            phone.Do("pick ComboRemesascambios 0");
            // 126.5 equals 10 × 11.5 for the empty Normal cylinders plus 1 × 11.5 for the
            // unflagged change cylinder; the 2 flagged ones count 0, and the 2 that came back full
            // are left out.
            Assert.Contains("entry TxtLitros: 126.5", phone.Screen());
            // Four more full Q25 add 4 × 11.5 = 46, giving the 172.5 stored.
            AddLine(phone, "Lleno", 4);
            phone.Do("pick ComboCisternaOrigen Tanque Planta");
            phone.Do("pick DestinoFinal Ruta");
            phone.Do("type TxtRuta R1");
            phone.Do("tap save.png");
            phone.Do("answer OK");

            var order = Harness.Sql("TOMZAPP", "SELECT ID, NombreOrigen, CodigoOrigen, Cantidad_Litros, DestinoFinal, Ruta FROM ZenletixApp_ORDEN_PRODUCCION").Single();
            // Skip(1) drops the server-assigned ID, which the next query uses to fetch the order's
            // lines.
            Assert.Equal(new object[] { "Tanque Planta", 3, 172.5, "Ruta", "R1" }, order.Skip(1));
            // Only full-status lines are read: the 10 Normal from the arrival at 115, the change
            // cylinders split by flag (1 at 11.5, 2 at 0.0), and the 4 added at 46.
            Assert.Equal(new[]
            {
                new object[] { "Cambios", 1, 11.5 }, new object[] { "Cambios", 2, 0.0 }, new object[] { "Normal", 4, 46.0 }, new object[] { "Normal", 10, 115.0 },
            }, Harness.Sql("TOMZAPP", "SELECT TipoCilindro, CantidadCilindros, Equivalencia FROM ZenletixApp_ORDEN_PRODUCCION_DETALLES WHERE IdNubeEncabezado = @p0 AND StatusCilindro = 'Lleno' ORDER BY TipoCilindro, CantidadCilindros", order[0]));
            // The arrival now carries the same produced flag that arrival 71 was seeded with.
            Assert.Equal(true, Harness.Sql("TOMZAPP", "SELECT Produccion FROM ZenletixApp_Remesa_Cilindros WHERE ID = 70").Single()[0]);
        }

        /// <summary>
        /// Both pages are given an origin but no cylinder lines, and saving reports missing litres;
        /// the log shows the alert together with its OK button.
        /// </summary>
        [Theory]
        [InlineData("ORDEN DE PRODUCCIÓN", "ComboCisternaOrigen Tanque Planta")]
        [InlineData("TRASLADO DE CILINDROS", "ComboOrigen Carreta A - Carreta")]
        public void SavingWithNoLinesAsksForTheLitres(string page, string origin)
        {
            var log = new StringWriter();
            using var phone = AtThePlant(page, log);
            phone.Do("pick " + origin);
            phone.Do("tap save.png");
            Assert.Contains("alert Alert: Debe ingresar la cantidad de litros. [OK]", log.ToString());
        }

        [Fact]
        public void InventoryAdjustmentIsSent()
        {
            Harness.Sql("TOMZAPP", "DELETE FROM ZenletixApp_Ajuste_Inventario");
            using var phone = AtThePlant("AJUSTE INVENTARIO");
            phone.Do("type TxtEncargado Pedro Rojas");
            phone.Do("pick ComboCisternaDestino Tanque Planta");
            phone.Do("pick SumaResta Resta");
            phone.Do("type TxtPorcentajeInicial .");
            phone.Do("tap save.png");
            // A lone dot in the initial percentage is refused before anything is sent.
            Assert.Contains("Debe ingresar el % inicial destino.", phone.Screen());
            phone.Do("answer OK");
            phone.Do("type TxtPorcentajeInicial 50");
            phone.Do("type TxtPorcentajeDestino 45");
            phone.Do("tap save.png");
            phone.Do("answer OK");

            // Resta gives a negative amount: 50000 × (45 − 50) / 100 = −2500, stored with both
            // percentages.
            Assert.Equal(new object[] { "Pedro Rojas", 3, -2500m, "Resta", 50m, 45m },
                Harness.Sql("TOMZAPP", "SELECT Encargado, CodigoDestino, Cantidad_Litros, Suma_Resta, PorcentajeInicialDestino, PorcentajeFinalDestino FROM ZenletixApp_Ajuste_Inventario").Single());
        }

        [Fact]
        public void ChangeConfirmationApprovesEachCylinderAndMarksTheArrival()
        {
            // Both local tables start empty, so the check after the refused save shows that
            // nothing was kept.
            Harness.Replace<Cls__VALIDAR_CAMBIOS>();
            Harness.Replace<Cls_VALIDAR_CAMBIOS_DETALLES>();
            // Arrival 80 on route R1 has its changes not yet confirmed and holds 2 empty Cambios
            // Q25 and 9 empty Normal Q25.
            Harness.Sql("TOMZAPP", @"DELETE FROM ZenletixApp_Remesa_Cilindros; DELETE FROM ZenletixApp_Remesa_Cilindros_Detalles; DELETE FROM ZenletixApp_VALIDAR_CAMBIOS;
                DELETE FROM ZenletixApp_VALIDAR_CAMBIOS_DETALLES;
                INSERT INTO ZenletixApp_Remesa_Cilindros (ID, UsuarioIntGrado, HoraFecha, Tipo, Ruta, Cambios, Produccion) VALUES (80, 'U02', '2026-12-12 17:00:00', 'Llegada', 'R1', 0, 0);
                INSERT INTO ZenletixApp_Remesa_Cilindros_Detalles (IdNubeEncabezado, TipoCilindro, Capacidad, StatusCilindro, CantidadCilindros)
                    VALUES (80, 'Cambios', 'Q25', 'Vacío', 2), (80, 'Normal', 'Q25', 'Vacío', 9)");
            using var phone = AtThePlant("CONFIRMACIÓN DE CAMBIOS");
            // Saving before choosing an arrival asks for one.
            phone.Do("tap save.png");
            Assert.Contains("Seleccionar Remesa", phone.Screen());
            phone.Do("answer OK");
            Assert.Empty(Harness.Local<Cls__VALIDAR_CAMBIOS>("SELECT * FROM Cls__VALIDAR_CAMBIOS"));
            phone.Do("type TxtRuta R1");
            phone.Do("tap Consultar cambios pendientes");
            phone.Do("pick ComboRemesascambios 0");
            phone.Do("check lsvDetalle 0");
            phone.Do("type TxtObservaciones Uno rechazado");
            phone.Do("tap save.png");
            phone.Do("answer OK");

            Assert.Equal(new object[] { 80, "Uno rechazado" }, Harness.Sql("TOMZAPP", "SELECT IdNubeEncabezadoRemesa, Observaciones FROM ZenletixApp_VALIDAR_CAMBIOS").Single());
            // The two change cylinders come back as two quantity-1 lines, only one of them
            // approved after row 0 was checked; the Normal cylinders send no line.
            Assert.Equal(new[] { new object[] { "Cambios", "Q25", 1, false }, new object[] { "Cambios", "Q25", 1, true } },
                Harness.Sql("TOMZAPP", "SELECT TipoCilindro, Capacidad, CantidadCilindros, Aprobado FROM ZenletixApp_VALIDAR_CAMBIOS_DETALLES ORDER BY Aprobado"));
            // The arrival is marked as having its changes confirmed.
            Assert.Equal(true, Harness.Sql("TOMZAPP", "SELECT Cambios FROM ZenletixApp_Remesa_Cilindros WHERE ID = 80").Single()[0]);
        }

        [Fact]
        public void CylinderTransferImportsTheDaysProductionOrderAndMarksItImported()
        {
            // Order 90 is dated on the current day whenever the test runs, while order 91 is far
            // older and goes to Ruta; row 0 must be 90.
            var today = DateTime.Today.ToString("yyyy-MM-dd");
            Harness.Sql("TOMZAPP", $@"DELETE FROM ZenletixApp_ORDEN_PRODUCCION; DELETE FROM ZenletixApp_ORDEN_PRODUCCION_DETALLES; DELETE FROM ZenletixApp_TRASLADOS_DE_CILINDROS;
                DELETE FROM ZenletixApp_TRASLADOS_DE_CILINDROS_DETALLES;
                INSERT INTO ZenletixApp_ORDEN_PRODUCCION (ID, Encargado, Fecha, Cantidad_Litros, DestinoFinal, NombreOrigen) VALUES (90, 'Pedro', '{today} 07:00:00', 115, 'Carreta/Piso', 'Tanque Planta'),
                    (91, 'Pedro', '2020-01-01 07:00:00', 50, 'Ruta', 'Tanque Planta');
                INSERT INTO ZenletixApp_ORDEN_PRODUCCION_DETALLES VALUES (90, 'Normal', 'Q25', 'Lleno', 10, 115)");
            using var phone = AtThePlant("TRASLADO DE CILINDROS");
            phone.Do("tap buscar.png");
            phone.Do("pick ComboSugerido Orden de producción");
            phone.Do("tap Consultar");
            phone.Do("row lsvDetalle 0");
            // The litres come from order 90, taken over as they are.
            Assert.Contains("entry TxtLitros: 115", phone.Screen());
            phone.Do("pick ComboOrigen Carreta A - Carreta");
            phone.Do("pick DestinoFinal Carreta/Piso");
            phone.Do("pick ComboCarreta Piso 1 - Piso");
            phone.Do("tap save.png");
            phone.Do("answer OK");

            var transfer = Harness.Sql("TOMZAPP", "SELECT ID, Origen, CodigoOrigen, DestinoFinal, Destino, CodigoDestino, Cantidad_Litros FROM ZenletixApp_TRASLADOS_DE_CILINDROS").Single();
            // Skip(1) drops the ID; origin and destination come through as codes 6 and 7 with
            // their names.
            Assert.Equal(new object[] { "Carreta A", 6, "Carreta/Piso", "Piso 1", 7, 115.0 }, transfer.Skip(1));
            // The order's line is copied unchanged, with its 115 litres.
            Assert.Equal(new object[] { "Normal", "Q25", "Lleno", 10, 115.0 },
                Harness.Sql("TOMZAPP", "SELECT TipoCilindro, Capacidad, StatusCilindro, CantidadCilindros, Equivalencia FROM ZenletixApp_TRASLADOS_DE_CILINDROS_DETALLES WHERE IdNubeEncabezado = @p0", transfer[0]).Single());
            // The order's Importado text now starts with a user name followed by a space.
            Assert.StartsWith("Ana Mora ", (string)Harness.Sql("TOMZAPP", "SELECT Importado FROM ZenletixApp_ORDEN_PRODUCCION WHERE ID = 90").Single()[0]);
        }

        [Fact]
        public void CylinderCountIsSentWithItsLines()
        {
            Harness.Sql("TOMZAPP", "DELETE FROM ZenletixApp_CORTES_CILINDROS; DELETE FROM ZenletixApp_CORTES_CILINDROS_DETALLES");
            using var phone = AtThePlant("CORTE DE CILINDROS");
            phone.Do("type TxtEncargado Pedro Rojas");
            phone.Do("pick ComboBodegas Piso 1");
            AddLine(phone, "Lleno", 30);
            AddLine(phone, "Vacío", 5);
            phone.Do("tap save.png");
            phone.Do("answer OK");

            var count = Harness.Sql("TOMZAPP", "SELECT ID, Encargado, CodigoBodega, Bodega FROM ZenletixApp_CORTES_CILINDROS").Single();
            Assert.Equal(new object[] { "Pedro Rojas", 7, "Piso 1" }, count.Skip(1));
            // Ordering by status puts the full line before the empty one.
            Assert.Equal(new[] { new object[] { "Normal", "Q25", "Lleno", 30 }, new object[] { "Normal", "Q25", "Vacío", 5 } },
                Harness.Sql("TOMZAPP", "SELECT TipoCilindro, Capacidad, StatusCilindro, CantidadCilindros FROM ZenletixApp_CORTES_CILINDROS_DETALLES WHERE IdNubeEncabezado = @p0 ORDER BY StatusCilindro", count[0]));
        }
    }
}
