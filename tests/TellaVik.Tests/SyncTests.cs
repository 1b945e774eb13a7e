using System;
using System.Linq;
using TellaVik.Clases;
using Xunit;

namespace TellaVik.Tests
{
    public class SyncTests
    {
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
            Harness.Sql("INTGRADO", @"INSERT INTO SEG_USUARIOS VALUES ('U01', 'Ana Mora', 'secreto', 'ana@example.com', '101110111', 1, 0);
                INSERT INTO CTG_DIVISIONES VALUES (1, 'D1', 'Cedi Central', 0);
                INSERT INTO CTG_VENDEDORES VALUES ('R1', 'Ruta Norte', 'D1', 1, NULL), ('R2', 'Ruta Sur', 'D1', 1, 2);
                INSERT INTO PrivetixApp_USUARIOS_RUTAS VALUES ('R1', 'U01'), ('R2', 'U99')");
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

            var local = Harness.Local<Row>(@"SELECT 'rutas' Tabla, NOMBRERUTA || '/' || NOMBRECEDI Dato FROM Cls_RUTAS UNION ALL SELECT 'cedis', NOMBRE FROM Cls_CEDIS
                UNION ALL SELECT 'trabajos', NOMBRE || '/' || NombreTipo FROM Cls_Tipo_Trabajo UNION ALL SELECT 'materiales', Material FROM Cls_Materiales
                UNION ALL SELECT 'capacidades', NOMBRE || '=' || Equivalencia FROM Cls_CAPACIDAD_CILINDROS UNION ALL SELECT 'remesas', NOMBRE FROM Cls_TIPO_CILINDRO_REMESA
                UNION ALL SELECT 'reportes', NOMBRE FROM Cls_Tipo_Reporte UNION ALL SELECT 'destinos', NOMBRE FROM Cls_BODEGA_DESTINO_REMESA
                UNION ALL SELECT 'combustibles', NOMBRE FROM Cls_Tipo_Combustible UNION ALL SELECT 'proveedores', NOMBRE FROM Cls_Proveedores
                UNION ALL SELECT 'cargas', NOMBRE FROM CLS_Tipo_CargaGranelera UNION ALL SELECT 'flota', PLACA FROM Cls_FLOTA
                UNION ALL SELECT 'bodegas', Nombre FROM Cls_lista_Bodegas UNION ALL SELECT 'bodegas_flotas', Nombre || '/' || PLACA FROM Cls_lista_Bodegas_Flotas
                UNION ALL SELECT 'todas_flotas', PLACA FROM Cls_FLOTA_TODAS UNION ALL SELECT 'choferes', Nombre FROM Cls_Choferes");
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
            Harness.Database.Save_INFO_INICIAL_Async(new Cls_Info_Inicial { Nplaca = "ABC123", CodigoPlaca = 7, KMInicial = 1500, TIPO = "TellaVik", Ruta = "R1",
                UsuarioIntGrado = "U01", Date = new DateTime(2026, 12, 13, 6, 30, 0), Version = "1.0.0" }).Wait();
            using var phone = Harness.Start();
            phone.Do("menu Sincroniza Datos");
            phone.Do("tap Enviar Datos");
            phone.Do("answer si");

            var sent = Harness.Sql("TOMZAPP", "SELECT Nplaca, KMInicial, CodigoFlota, Date FROM ZenletixApp_Info_Inicial_Cilindros_Granel").Single();
            Assert.Equal(new object[] { "ABC123", 1500m, 7, new DateTime(2026, 12, 13, 6, 30, 0) }, sent);
            Assert.All(Harness.Database.Get_INFO_INICIAL_Async().Result, i => Assert.True(i.Procesado));
        }
    }
}
