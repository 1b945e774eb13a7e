/*
 * Drives the phone app through its bulk-tanker screens and checks the rows they send to the
 * TOMZAPP server catalog. Each test logs in user U01, replaces the phone's local fleet, cisterna
 * or load-type catalogs, and clears the server tables it later reads. It then feeds screen
 * commands to a started phone and reads the server rows back by SQL. The shared granelera with
 * fleet code 8 and plate GRA808 must reappear in every sent row as CodigoPlaca and Nplaca.
 */
using System;
using System.IO;
using System.Linq;
using TellaVik.Clases;
using Xunit;

namespace TellaVik.Tests
{
    public class BulkTests
    {
        /// <summary>
        /// The combo lists this unit by NUMERO_UNIDAD (G-8), while the sent rows carry its CODIGO
        /// and PLACA.
        /// </summary>
        static readonly Cls_FLOTA_TODAS Granelera8 = new Cls_FLOTA_TODAS { CODIGO = 8, NUMERO_UNIDAD = "G-8", PLACA = "GRA808" };

        [Fact]
        public void UnloadsAreSentWithTheirLinesUnderTheHeadersServerId()
        {
            Harness.LogIn();
            Harness.Replace(Granelera8);
            // Called with no rows, Replace only empties the phone's local header and line tables,
            // so nothing left pending by an earlier test is sent along with these.
            Harness.Replace<Cls_Descargas_Graneleras_VRS_Facturacion>();
            Harness.Replace<Cls_Descargas_Graneleras_VRS_Facturacion_Detalles>();
            Harness.Sql("TOMZAPP", "DELETE FROM ZenletixApp_Descargas_Graneleras_VRS_Facturacion; DELETE FROM ZenletixApp_Descargas_Graneleras_VRS_Facturacion_Detalles");
            // A header for another plate is already on the server, so the header sent later is not
            // the table's only row, and the lines are checked against the ID read back for GRA808.
            Harness.Sql("TOMZAPP", "INSERT INTO ZenletixApp_Descargas_Graneleras_VRS_Facturacion (Nplaca) VALUES ('OTRA')");
            using var phone = Harness.Start();
            phone.Do("menu Descargas Graneleras vrs Fact");
            phone.Do("pick ComboFlota G-8");
            phone.Do("date dateFecha2 2026-12-10");
            phone.Do("time HORA2 07:30");
            phone.Do("type TxtLitros 1200.5");
            phone.Do("type TxtObservaciones Cliente A");
            // Each Guardar Descarga adds one unload line to the form; the server rows are read
            // only after the later save.png tap is confirmed.
            phone.Do("tap Guardar Descarga");
            // Plate and date stay as picked, and the observations are not retyped, so the second
            // line must go out with an empty Observaciones.
            phone.Do("time HORA2 09:15");
            // A lone dot must be rejected as a litre amount with the message checked below.
            phone.Do("type TxtLitros .");
            phone.Do("tap Guardar Descarga");
            Assert.Contains("Debe ingresar la cantidad de litros.", phone.Screen());
            phone.Do("answer OK");
            phone.Do("type TxtLitros 800");
            phone.Do("tap Guardar Descarga");
            phone.Do("tap save.png");
            phone.Do("answer OK");

            // Found by plate because the OTRA row shares the table; its ID is the value each line
            // must carry in IdNubeEncabezado, and UsuarioIntGrado comes from LogIn's default code.
            var header = Harness.Sql("TOMZAPP", "SELECT ID, Nplaca, CodigoPlaca, UsuarioIntGrado FROM ZenletixApp_Descargas_Graneleras_VRS_Facturacion WHERE Nplaca = 'GRA808'").Single();
            Assert.Equal(new object[] { "GRA808", 8, "U01" }, header.Skip(1));
            // Ordered by time: 07:30 with 1200.5 litres and Cliente A, then 09:15 with 800 litres,
            // both on 2026-12-10.
            Assert.Equal(new[]
            {
                new object[] { header[0], 1200.5m, new DateTime(2026, 12, 10, 7, 30, 0), "Cliente A" },
                new object[] { header[0], 800m, new DateTime(2026, 12, 10, 9, 15, 0), "" },
            }, Harness.Sql("TOMZAPP", "SELECT IdNubeEncabezado, CantidadLitros, FechaHoraDescarga, Observaciones FROM ZenletixApp_Descargas_Graneleras_VRS_Facturacion_Detalles ORDER BY FechaHoraDescarga"));
        }

        [Fact]
        public void LoadInNeedsItsPercentageThenIsSavedAndSent()
        {
            Harness.LogIn();
            Harness.Replace(Granelera8);
            // Three types are stored locally, but the entry screen is expected to offer only the
            // two entry types (70 and 71) and leave out Salida.
            Harness.Replace(new CLS_Tipo_CargaGranelera { Codigo = 70, NOMBRE = "Entrada" }, new CLS_Tipo_CargaGranelera { Codigo = 71, NOMBRE = "Entrada Trasiego" },
                new CLS_Tipo_CargaGranelera { Codigo = 72, NOMBRE = "Salida" });
            Harness.Sql("TOMZAPP", "DELETE FROM ZenletixApp_Cargas_Graneleras_VRS_Facturacion");
            // Alerts are read from this log, where each is written as a line starting with alert
            // and its title.
            var log = new StringWriter();
            using var phone = Harness.Start(log);
            phone.Do("menu Carga Graneleras vrs Fact");
            Assert.Contains("combo ComboTipo:   {Entrada | Entrada Trasiego}", phone.Screen());
            phone.Do("pick ComboFlota G-8");
            phone.Do("pick ComboTipo Entrada Trasiego");
            phone.Do("date dateFecha2 2026-12-11");
            phone.Do("time HORA2 14:05");
            // A lone dot as the percentage must raise the alert and leave the load unsaved until
            // 15 is typed.
            phone.Do("type PorcentajeEntrada .");
            phone.Do("tap save.png");
            Assert.Contains("alert Alert: Ingresar porcentaje entrada.", log.ToString());
            phone.Do("answer OK");
            phone.Do("type PorcentajeEntrada 15");
            phone.Do("type MariaEntrada 3021");
            phone.Do("type TxtNombre Pedro Rojas");
            phone.Do("tap save.png");
            phone.Do("answer OK");

            // The typed percentage and consecutive come back as decimals, and the picked date and
            // time are combined into FechaHora.
            Assert.Equal(new object[] { "GRA808", 8, "Entrada Trasiego", 15m, 3021m, "Pedro Rojas", new DateTime(2026, 12, 11, 14, 5, 0) },
                Harness.Sql("TOMZAPP", "SELECT Nplaca, CodigoPlaca, Tipo, PorcentajeEntrada, ConsecutivoMariaEntrada, PersonaCargo, FechaHora FROM ZenletixApp_Cargas_Graneleras_VRS_Facturacion").Single());
        }

        [Fact]
        public void LoadOutComputesTheLitresAndSendsTheTransferAndTheLoad()
        {
            Harness.LogIn();
            // The origin is a plant bodega of 50000 litres (cisterna code 3), and the destination
            // a granelera of 20000 litres (code 5) on fleet 8, listed in its combo by plate.
            Harness.Replace(new Cls_lista_Bodegas { CodigoCisterna = 3, Nombre = "Tanque Planta", Tipo = "Bodega", Capacidad = 50000 });
            Harness.Replace(new Cls_lista_Bodegas_Flotas { CodigoCisterna = 5, Nombre = "Granelera 8", Tipo = "Granelera", Capacidad = 20000, CodigoFlota = 8, PLACA = "GRA808" });
            Harness.Replace(new CLS_Tipo_CargaGranelera { Codigo = 72, NOMBRE = "Salida" });
            Harness.Sql("TOMZAPP", "DELETE FROM ZenletixApp_TRASLADOS_A_TANQUES; DELETE FROM ZenletixApp_Cargas_Graneleras_VRS_Facturacion");
            using var phone = Harness.Start();
            phone.Do("menu Carga Graneleras vrs Fact Salida");
            phone.Do("type TxtEncargado Pedro Rojas");
            phone.Do("pick ComboTipo Salida");
            phone.Do("pick ComboCisternaOrigen Tanque Planta - Bodega");
            phone.Do("pick ComboCisternaDestino GRA808");
            phone.Do("type MariaEntrada 4410");
            phone.Do("type TxtPorcentajeOrigen 40");
            phone.Do("type TxtPorcentajeInicial 30");
            phone.Do("type TxtPorcentajeDestino 75");
            phone.Do("date dateFecha2 2026-12-11");
            phone.Do("time HORA2 14:05");
            // The litres are filled in before saving: 9000 matches (75 − 30) % of the
            // destination's 20000-litre capacity, and the origin's 40 % is kept as
            // PorcentajeFinalOrigen.
            Assert.Contains("entry TxtLitros: 9000", phone.Screen());
            phone.Do("tap save.png");
            phone.Do("answer OK");

            // One save must write both rows: the transfer with cisterna codes 3 and 5, and the
            // load, which takes the destination's 30 and 75 as PorcentajeEntrada and
            // PorcentajeSalida.
            Assert.Equal(new object[] { "Pedro Rojas", 3, 5, 9000m, 40m, 30m, 75m, "Salida", "GRA808", 8 },
                Harness.Sql("TOMZAPP", @"SELECT Encargado, CodigoOrigen, CodigoDestino, Cantidad_Litros, PorcentajeFinalOrigen, PorcentajeInicialDestino, PorcentajeFinalDestino,
                    Tipo, Nplaca, CodigoPlaca FROM ZenletixApp_TRASLADOS_A_TANQUES").Single());
            Assert.Equal(new object[] { "GRA808", 8, "Salida", 30m, 75m, 4410m, "Pedro Rojas", new DateTime(2026, 12, 11, 14, 5, 0) },
                Harness.Sql("TOMZAPP", "SELECT Nplaca, CodigoPlaca, Tipo, PorcentajeEntrada, PorcentajeSalida, ConsecutivoMariaEntrada, PersonaCargo, FechaHora FROM ZenletixApp_Cargas_Graneleras_VRS_Facturacion").Single());
        }
    }
}
