/*
 * Synchronisation tests for the two buttons on the Sincroniza Datos screen. Cargar Datos must pull
 * every server catalog into the local tables, keeping only the user's routes and units where the
 * catalog is per user. Enviar Datos must push pending local records and mark them processed. It
 * must also keep numbers and dates intact under a decimal-comma setting. An order whose details
 * fail must leave nothing on the server, and the same order must arrive exactly once when it is
 * sent again.
 */
using System;
using System.Linq;
using TellaVik.Clases;
using Xunit;

namespace TellaVik.Tests
{
    public class SyncTests
    {
        /// <summary>
        /// Holds the two columns of the union query below, so every local catalog can be read as
        /// one list of table-tagged strings.
        /// </summary>
        class Row
        {
            public string Tabla { get; set; }
            public string Dato { get; set; }
        }

        [Fact]
        public void CargarDatosDownloadsEveryCatalogOfTheUser()
        {
            foreach (var table in new[] { "SEG_USUARIOS", "CTG_DIVISIONES", "CTG_VENDEDORES", "PrivetixApp_USUARIOS_RUTAS" })
                Harness.Sql("INTGRADO", "DELETE FROM " + table);
            foreach (var table in new[] { "Caracteristicas", "TRABAJOS_STANDAR", "ListaMateriales", "CilindrosEquivalencias", "FLOTA", "Bodegas", "Choferes" })
                Harness.Sql("TOMZAPP", "DELETE FROM ZenletixApp_" + table);
            // Route R2 is linked to user U99, not U01, so it must not be downloaded. Unit 8
            // belongs to another cedula, so it must be left out of the user's fleet.
            Harness.Sql("INTGRADO", @"INSERT INTO SEG_USUARIOS VALUES ('U01', 'Ana Mora', 'secreto', 'ana@example.com', '101110111', 1, 0);
                INSERT INTO CTG_DIVISIONES VALUES (1, 'D1', 'Cedi Central', 0);
                INSERT INTO CTG_VENDEDORES VALUES ('R1', 'Ruta Norte', 'D1', 1, NULL), ('R2', 'Ruta Sur', 'D1', 1, 2);
                INSERT INTO PrivetixApp_USUARIOS_RUTAS VALUES ('R1', 'U01'), ('R2', 'U99')");
            // The Caracteristicas rows are split by their third column into separate local
            // catalogs, one row each, so a wrong filter shows up as a missing or extra entry.
            Harness.Sql("TOMZAPP", @"INSERT INTO ZenletixApp_Caracteristicas VALUES (9, 'Correctivo', 'TIPOS_TRABAJOS_STANDAR'), (25, 'Instalación', 'TIPO_VISITA_TECNICA'),
                  (30, 'Gas LP', 'TIPO_CILINDRO_REMESA'), (40, 'Bodega A', 'TIPO_BODEGA_DESTINO_REMESA'), (50, 'Diésel', 'TIPO_COMBUSTIBLE'),
                  (60, 'Gasolinera Uno', 'TIPO_PROVEEDORES'), (70, 'Entrada', 'TipoCargaGraneleraVrsFact');
                INSERT INTO ZenletixApp_TRABAJOS_STANDAR VALUES (1, 'Frenos', 'Cambio de frenos', 9);
                INSERT INTO ZenletixApp_ListaMateriales VALUES (100, 'Tubería', 'Tubo de cobre');
                INSERT INTO ZenletixApp_CilindrosEquivalencias VALUES (1, 'Q25', 11.5);
                INSERT INTO ZenletixApp_FLOTA VALUES (1, 7, 'U-7', '101110111', 'ABC123', 1, '2020', 'Isuzu', '2020-01-01', 'R1', '5000', 1, 'Isuzu'),
                  (1, 8, 'U-8', '909990999', 'XYZ789', 1, '2021', 'Hino', '2021-01-01', 'R2', '5000', 1, 'Hino');
                INSERT INTO ZenletixApp_Bodegas (Tipo, Capacidad, Nombre, CodigoFlota) VALUES ('Granelera', 5000, 'Granelera 7', 7);
                INSERT INTO ZenletixApp_Choferes VALUES ('Luis Solís', '202220222')");
            Harness.LogIn();
            using var phone = Harness.Start();
            phone.Do("menu Sincroniza Datos");
            phone.Do("tap Cargar Datos");
            phone.Do("answer si");

            // Each branch tags its rows with a catalog name, and several join fields with "/" or
            // "=" so that linked values are checked as well, for example trabajo name with its
            // type name.
            var local = Harness.Local<Row>(@"SELECT 'rutas' Tabla, NOMBRERUTA || '/' || NOMBRECEDI Dato FROM Cls_RUTAS UNION ALL SELECT 'cedis', NOMBRE FROM Cls_CEDIS
                UNION ALL SELECT 'trabajos', NOMBRE || '/' || NombreTipo FROM Cls_Tipo_Trabajo UNION ALL SELECT 'materiales', Material FROM Cls_Materiales
                UNION ALL SELECT 'capacidades', NOMBRE || '=' || Equivalencia FROM Cls_CAPACIDAD_CILINDROS UNION ALL SELECT 'remesas', NOMBRE FROM Cls_TIPO_CILINDRO_REMESA
                UNION ALL SELECT 'reportes', NOMBRE FROM Cls_Tipo_Reporte UNION ALL SELECT 'destinos', NOMBRE FROM Cls_BODEGA_DESTINO_REMESA
                UNION ALL SELECT 'combustibles', NOMBRE FROM Cls_Tipo_Combustible UNION ALL SELECT 'proveedores', NOMBRE FROM Cls_Proveedores
                UNION ALL SELECT 'cargas', NOMBRE FROM CLS_Tipo_CargaGranelera UNION ALL SELECT 'flota', PLACA FROM Cls_FLOTA
                UNION ALL SELECT 'bodegas', Nombre FROM Cls_lista_Bodegas UNION ALL SELECT 'bodegas_flotas', Nombre || '/' || PLACA FROM Cls_lista_Bodegas_Flotas
                UNION ALL SELECT 'todas_flotas', PLACA FROM Cls_FLOTA_TODAS UNION ALL SELECT 'choferes', Nombre FROM Cls_Choferes");
            // The expected list is ordinal-sorted to match the query order, which is not fixed.
            // Note "todas_flotas" holds both plates while "flota" holds only ABC123.
            // "bodegas_flotas" pairs the bodega with the plate of CodigoFlota 7.
            Assert.Equal(new[]
            {
                "bodegas:Granelera 7", "bodegas_flotas:Granelera 7/ABC123", "capacidades:Q25=11.5", "cargas:Entrada", "cedis:Cedi Central", "choferes:Luis Solís",
                "combustibles:Diésel", "destinos:Bodega A", "flota:ABC123", "materiales:Tubo de cobre", "proveedores:Gasolinera Uno", "remesas:Gas LP",
                "reportes:Instalación", "rutas:Ruta Norte/Cedi Central", "todas_flotas:ABC123", "todas_flotas:XYZ789", "trabajos:Frenos/Correctivo",
            }, local.Select(r => r.Tabla + ":" + r.Dato).OrderBy(r => r, StringComparer.Ordinal));
        }

        [Fact]
        public void EnviarDatosSendsPendingRecordsAndMarksThem()
        {
            Harness.Sql("TOMZAPP", "DELETE FROM ZenletixApp_Info_Inicial_Cilindros_Granel");
            Harness.LogIn();
            Harness.Local<Row>("DELETE FROM Cls_Info_Inicial");
            // The record is saved locally as pending with a fixed date, so the sent row can be
            // compared to the second.
            Harness.Database.Save_INFO_INICIAL_Async(new Cls_Info_Inicial { Nplaca = "ABC123", CodigoPlaca = 7, KMInicial = 1500, TIPO = "TellaVik", Ruta = "R1",
                UsuarioIntGrado = "U01", Date = new DateTime(2026, 12, 13, 6, 30, 0), Version = "1.0.0" }).Wait();
            using var phone = Harness.Start();
            phone.Do("menu Sincroniza Datos");
            phone.Do("tap Enviar Datos");
            phone.Do("answer si");

            var sent = Harness.Sql("TOMZAPP", "SELECT Nplaca, KMInicial, CodigoFlota, Date FROM ZenletixApp_Info_Inicial_Cilindros_Granel").Single();
            // The date, kilometres and fleet code must reach the server unchanged, and every local
            // row must then be marked Procesado.
            Assert.Equal(new object[] { "ABC123", 1500m, 7, new DateTime(2026, 12, 13, 6, 30, 0) }, sent);
            Assert.All(Harness.Database.Get_INFO_INICIAL_Async().Result, i => Assert.True(i.Procesado));
        }

        [Fact]
        public void EnviarDatosOnADecimalCommaPhoneSendsNumbersAndDatesAndNeverRepeatsAHalfSentOrder()
        {
            // The trigger aborts any detail insert whose TipoCilindro is 'Falla'. This makes the
            // order's second detail fail on the first send.
            Harness.Sql("TOMZAPP", @"DELETE FROM ZenletixApp_ORDEN_PRODUCCION; DELETE FROM ZenletixApp_ORDEN_PRODUCCION_DETALLES; DELETE FROM ZenletixApp_Compras_RECOPE;
                DELETE FROM ZenletixApp_VALIDAR_CAMBIOS; DELETE FROM ZenletixApp_VALIDAR_CAMBIOS_DETALLES; DROP TRIGGER IF EXISTS Falla;
                CREATE TRIGGER Falla BEFORE INSERT ON ZenletixApp_ORDEN_PRODUCCION_DETALLES WHEN NEW.TipoCilindro = 'Falla' BEGIN SELECT RAISE(ABORT, 'falla'); END");
            Harness.LogIn();
            var orden = new Cls_ORDEN_PRODUCCION { UsuarioIntGrado = "U01", HoraFecha = "2026-12-13 07:00:00", CodigoOrigen = 3, Cantidad_Litros = 57.5f, PorcentajeFinalOrigen = 40.5f };
            Harness.Replace(orden);
            Harness.Replace(new Cls_Orden_Produccion_Detalles { CodigoOrden = orden.ID, TipoCilindro = "Normal", Capacidad = "Q25", StatusCilindro = "Lleno", CantidadCilindros = 5, Equivalencia = 57.5 },
                new Cls_Orden_Produccion_Detalles { CodigoOrden = orden.ID, TipoCilindro = "Falla", Capacidad = "Q25", StatusCilindro = "Lleno", CantidadCilindros = 1, Equivalencia = 11.5 });
            Harness.Replace(new Cls_Compras_RECOPE { NumeroFactura = "F-100", HoraFecha = "2026-12-13 08:00:00", Cantidad_Kilos = 1000.5f, Precio_X_Kilo = 350.25f, Densidad = 0.54f });
            Harness.Replace(new Cls__VALIDAR_CAMBIOS { IdNubeEncabezadoRemesa = 70, Fecha = new DateTime(2026, 12, 13, 16, 45, 0) });
            Harness.Replace(new Cls_VALIDAR_CAMBIOS_DETALLES { IdNubeEncabezadoRemesa = 70, TipoCilindro = "Cambios", Capacidad = "Q25", CantidadCilindros = 2, ValidarCambio = true });
            using var phone = Harness.Start();
            phone.Do("menu Sincroniza Datos");
            // Both sends run inside WithDecimalComma, so the values checked below must survive a
            // decimal-comma setting.
            void Send() => Harness.WithDecimalComma(() => { phone.Do("tap Enviar Datos"); phone.Do("answer si"); });
            Send();

            // With one detail rejected, neither the order header nor its other detail may remain
            // on the server.
            Assert.Empty(Harness.Sql("TOMZAPP", "SELECT ID FROM ZenletixApp_ORDEN_PRODUCCION UNION ALL SELECT IdNubeEncabezado FROM ZenletixApp_ORDEN_PRODUCCION_DETALLES"));
            // The other pending records still go through in the same send, and 1000.5, 350.25 and
            // 0.54 arrive without being misread.
            Assert.Equal(new object[] { 1000.5m, 350.25m, 0.54m }, Harness.Sql("TOMZAPP", "SELECT Cantidad_Kilos, Precio_X_Kilo, Densidad FROM ZenletixApp_Compras_RECOPE").Single());
            Assert.Equal(new DateTime(2026, 12, 13, 16, 45, 0), Harness.Sql("TOMZAPP", "SELECT Fecha FROM ZenletixApp_VALIDAR_CAMBIOS WHERE IdNubeEncabezadoRemesa = 70").Single()[0]);
            Harness.Sql("TOMZAPP", "DROP TRIGGER Falla");
            // With the trigger gone, the same local order is sent again.
            Send();
            var order = Harness.Sql("TOMZAPP", "SELECT ID, Cantidad_Litros, PorcentajeFinalOrigen FROM ZenletixApp_ORDEN_PRODUCCION").Single();
            // Single() proves the header exists once. Cantidad_Litros comes back as double 57.5
            // and PorcentajeFinalOrigen as decimal 40.5. Both details, ordered as 11.5 then 57.5,
            // hang off that one header ID.
            Assert.Equal(new object[] { 57.5, 40.5m }, order.Skip(1));
            Assert.Equal(new object[] { 11.5, 57.5 }, Harness.Sql("TOMZAPP", "SELECT Equivalencia FROM ZenletixApp_ORDEN_PRODUCCION_DETALLES WHERE IdNubeEncabezado = @p0 ORDER BY Equivalencia", order[0]).Select(r => r[0]));
        }
    }
}
