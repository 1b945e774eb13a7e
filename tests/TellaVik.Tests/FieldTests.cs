/*
 * Drives the phone through technical visits, service reports, advisor visits and the GPS customer
 * list, then checks the rows and attachments sent to the TOMZAPP catalog. ServerCustomers seeds
 * customers and payment forms in the INTGRADO catalog and tanks in TOMZAPP. The route, material
 * and report-type catalogs are replaced in the phone's local store. Photos reach the phone through
 * the PHONE_PHOTO variable and positions through PHONE_GPS, each set only around the one tap that
 * reads it. Signatures and photos must come back as attachment rows tied to the sent record's
 * server ID.
 */
using System;
using System.IO;
using System.Linq;
using TellaVik.Clases;
using Xunit;

namespace TellaVik.Tests
{
    public class FieldTests
    {
        /// <summary>
        /// Route R1; seeded customers whose ID_VENDEDOR is R1 are the ones expected under it.
        /// </summary>
        static readonly Cls_RUTAS RutaNorte = new Cls_RUTAS { CODIGORUTA = "R1", NOMBRERUTA = "Ruta Norte", CODIGOCEDI = "D1", NOMBRECEDI = "Cedi Central" };

        /// <summary>Customers of route R1 and their tanks on the server; none on the phone yet.</summary>
        static void ServerCustomers()
        {
            // Empty Replace calls clear the phone's local customer and tank tables, so every list
            // must come from the server.
            Harness.Replace<Cls_CLIENTES>();
            Harness.Replace<Cls_Registra_Tanque>();
            Harness.Replace(RutaNorte);
            Harness.Sql("INTGRADO", "DELETE FROM CTG_CLIENTES; DELETE FROM CTG_FORMAS_PAGO");
            // C300 belongs to route R2 and must stay out of R1 lists; C100 and C200 share a
            // longitude and differ by 0.01 in latitude.
            Harness.Sql("INTGRADO", @"INSERT INTO CTG_FORMAS_PAGO VALUES (1, 'CO', 'Contado', 0);
                INSERT INTO CTG_CLIENTES (ID_COMPANIA, CODIGO, NOMBRE, NOMBRE_COMERCIAL, ID_VENDEDOR, DESCUENTO_FIJO, ID_FORMAPAGO, ACTIVO, ELIMINADO, DiasVisita, CoordenadasGPS)
                VALUES (1, 'C100', 'Panadería Sol', 'Sol', 'R1', 0, 'CO', 1, 0, 'LKMJVSD', 'LAT: 9.9300|LONGI: -84.0800'),
                       (1, 'C200', 'Ferretería Luna', 'Luna', 'R1', 0, 'CO', 1, 0, 'LKMJVSD', 'LAT: 9.9400|LONGI: -84.0800'),
                       (1, 'C300', 'Otra Ruta', 'Otra', 'R2', 0, 'CO', 1, 0, 'LKMJVSD', 'LAT: 9.9300|LONGI: -84.0800')");
            Harness.Sql("TOMZAPP", "DELETE FROM ZenletixApp_Tanques");
            // Only C100 has a tank among the R1 customers: T-500 of 500 litres, which the service
            // report offers in its series combo.
            Harness.Sql("TOMZAPP", "INSERT INTO ZenletixApp_Tanques (IdCliente, NombreCliente, SerieTanque, CapacidadLitros) VALUES ('C100', 'Panadería Sol', 'T-500', 500), ('C300', 'Otra Ruta', 'T-900', 900)");
        }

        [Fact]
        public void TechnicalVisitIsSentWithItsMaterialsSignaturesAndPhoto()
        {
            Harness.LogIn();
            ServerCustomers();
            // The only material, so row 0 of the material search picks it.
            Harness.Replace(new Cls_Materiales { CodigoMaterial = 100, Material = "Tubo de cobre", Tipo = "Tubería" });
            Harness.Sql("TOMZAPP", "DELETE FROM ZenletixApp_Visitas_ERP; DELETE FROM ZenletixApp_Visitas_Materiales_ERP; DELETE FROM ZenletixApp_Archivos_Adjuntos");
            var photo = Path.Combine(Harness.Home, "foto.jpg");
            // Arbitrary bytes; the photo attachment must hold exactly these.
            File.WriteAllBytes(photo, new byte[] { 0xFF, 0xD8, 0xFF, 1, 2, 3 });
            using var phone = Harness.Start();
            phone.Do("menu VISITAS TÉCNICA");
            phone.Do("tap buscar.png");
            phone.Do("answer OK");
            phone.Do("pick ComboRuta Ruta Norte");
            // Refreshing lists route R1's customers from the server, so Ferretería Luna must
            // appear.
            phone.Do("tap refrescar.png");
            Assert.Contains("Ferretería Luna", phone.Screen());
            // Row 0 is Panadería Sol, the customer the sent visit is expected to name.
            phone.Do("row lsvDetalle 0");
            phone.Do("type TxtContacto María Vargas");
            phone.Do("type TxtTelefono 88887777");
            phone.Do("type TxtCorreo maria@example.com");
            phone.Do("type TxtDireccion Del parque 100 m norte");
            // A lone dot as capacity must stop the save with the capacity message before 500 is
            // typed.
            phone.Do("type capacidad .");
            phone.Do("tap save.png");
            Assert.Contains("Debe ingresar la capacidad del tanque.", phone.Screen());
            phone.Do("answer OK");
            phone.Do("type capacidad 500");
            phone.Do("check CheDistaciasMinimas");
            phone.Do("check CheLugarApto");
            phone.Do("check CheColocacion");
            phone.Do("check cheInsElectrica");
            // Materials are added on their own page: search, row 0, quantity 3 and measure metros,
            // then guardar returns to the visit.
            phone.Do("tap Agregar Material");
            phone.Do("tap buscar.png");
            phone.Do("row lsvDetalle 0");
            phone.Do("type txtcantidad 3");
            phone.Do("type TxtMedias metros");
            phone.Do("tap guardar.png");
            // This save opens the signature and photo steps that follow; the server rows are read
            // only after the later save is confirmed.
            phone.Do("tap save.png");
            phone.Do("sign VBCliente");
            phone.Do("sign VBTecnico");
            phone.Do("tap camara.png");
            // The photo path is set only for this tap and cleared in finally, so no later camera
            // tap picks it up.
            Environment.SetEnvironmentVariable("PHONE_PHOTO", photo);
            try { phone.Do("tap Usar la Camara"); }
            finally { Environment.SetEnvironmentVariable("PHONE_PHOTO", null); }
            phone.Do("tap Listo");
            phone.Do("tap save.png");
            phone.Do("answer OK");

            var visit = Harness.Sql("TOMZAPP", "SELECT ID, IdCliente, NombreCliente, Contacto, Telefono, Email, Direccion, Capacidad_Tanque, ID_Caracteristicas_Lugar, ID_Trabajo_Realizar FROM ZenletixApp_Visitas_ERP").Single();
            // The capacity is the 500 typed after the rejected dot, and each of
            // ID_Caracteristicas_Lugar and ID_Trabajo_Realizar holds two codes, each followed by a
            // comma.
            Assert.Equal(new object[] { "C100", "Panadería Sol", "María Vargas", "88887777", "maria@example.com", "Del parque 100 m norte", 500m, "88,85,", "93,90," }, visit.Skip(1));
            // The material line points at the visit through IdNubeVisita, the visit's server ID.
            Assert.Equal(new object[] { 100, "Tubo de cobre", 3, "metros", visit[0] },
                Harness.Sql("TOMZAPP", "SELECT CodigoMaterial, Material, Cantidad, Medida, IdNubeVisita FROM ZenletixApp_Visitas_Materiales_ERP").Single());
            var attachments = Harness.Sql("TOMZAPP", "SELECT NombreArchivo, Tipo, CodigoNube, Imagen FROM ZenletixApp_Archivos_Adjuntos ORDER BY ID");
            // Three attachments, read in insertion order: the client signature, the technician
            // signature, then the photo.
            Assert.Equal(new[] { "Firma Cliente", "Firma Técnico", "Imagen Visita" }, attachments.Select(a => (string)a[0]));
            // Each must be typed Vista_ERP and carry the visit's server ID as CodigoNube.
            Assert.All(attachments, a => Assert.Equal(new object[] { "Vista_ERP", visit[0] }, a.Skip(1).Take(2)));
            // The client signature is stored as an image whose first bytes are the PNG signature.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, ((byte[])attachments[0][3]).Take(4));
            // The photo must be stored unchanged, byte for byte.
            Assert.Equal(File.ReadAllBytes(photo), attachments[2][3]);
        }
    
        [Fact]
        public void ServiceReportIsSentWithItsChecklistTimesTankSignaturesAndPhoto()
        {
            Harness.LogIn();
            ServerCustomers();
            Harness.Replace(new Cls_Tipo_Reporte { Codigo = 25, NOMBRE = "Instalación" }, new Cls_Tipo_Reporte { Codigo = 26, NOMBRE = "Mantenimiento" });
            Harness.Sql("TOMZAPP", "DELETE FROM ZenletixApp_VISITAS_TECNICAS; DELETE FROM ZenletixApp_Archivos_Adjuntos");
            var photo = Path.Combine(Harness.Home, "tanque.jpg");
            File.WriteAllBytes(photo, new byte[] { 0xFF, 0xD8, 0xFF, 9, 9 });
            using var phone = Harness.Start();
            phone.Do("menu SERVICIO TÉCNICO");
            // Only times are set, so the sent arrival and departure must fall on today's date at
            // 08:00 and 09:30.
            phone.Do("time FechaIngreso 08:00");
            phone.Do("time FechaSalida 09:30");
            phone.Do("tap buscar.png");
            phone.Do("answer OK");
            phone.Do("type BuscaCliente pan");
            // Renaming the server's customer table makes the search fail; finally restores it even
            // if the tap throws, because the retry below and later tests query it.
            Harness.Sql("INTGRADO", "ALTER TABLE CTG_CLIENTES RENAME TO CTG_CLIENTES_FUERA");
            try { phone.Do("tap B.Cliente"); }
            finally { Harness.Sql("INTGRADO", "ALTER TABLE CTG_CLIENTES_FUERA RENAME TO CTG_CLIENTES"); }
            Assert.Contains("Error al buscar los clientes, verificar internet", phone.Screen());
            phone.Do("answer OK");
            // The same search with the table back: the filter pan must leave out Ferretería Luna.
            phone.Do("tap B.Cliente");
            Assert.DoesNotContain("Ferretería Luna", phone.Screen());
            phone.Do("row lsvDetalle 0");
            // Choosing tank series T-500 fills the capacity from that tank's 500 litres.
            phone.Do("pick ComboSerie T-500");
            Assert.Contains("entry capacidad: 500", phone.Screen());
            phone.Do("type TxtContacto María Vargas");
            phone.Do("type TxtTelefono 88887777");
            phone.Do("type TxtCorreo maria@example.com");
            phone.Do("type TxtDireccion Del parque 100 m norte");
            phone.Do("pick ComboReporte Mantenimiento");
            // These three checks are sent as 40,121,36, in ID_TIPOS_DETALLES.
            phone.Do("check CheLavadoTanque");
            phone.Do("check Che121");
            phone.Do("check CheCambioAccesorio");
            phone.Do("type TxtAccesorio Válvula");
            phone.Do("type TxtBoletaVisita 555");
            phone.Do("type TxtObservaciones Todo en orden");
            phone.Do("sign VBCliente");
            phone.Do("sign VBTecnico");
            phone.Do("tap camara.png");
            Environment.SetEnvironmentVariable("PHONE_PHOTO", photo);
            try { phone.Do("tap Seleccionar de la Galeria"); }
            finally { Environment.SetEnvironmentVariable("PHONE_PHOTO", null); }
            phone.Do("tap Listo");
            phone.Do("tap save.png");
            phone.Do("answer OK");

            var report = Harness.Sql("TOMZAPP", @"SELECT ID, ID_CLIENTE, NOMBRE_CLIENTE, SERIE, CAPACIDAD, ID_TIPO_VISITA, ID_TIPOS_DETALLES, OBSERVACIONES, BOLETAVISITANO,
                FECHA_HORA_LLEGADA, FECHA_HORA_SALIDA, ID_USUARIO FROM ZenletixApp_VISITAS_TECNICAS").Single();
            // The accessory text and the observations are joined with a comma. Capacity and report
            // type are sent as text, 26 being Mantenimiento's code, and the user is U01 from
            // LogIn.
            Assert.Equal(new object[] { "C100", "Panadería Sol", "T-500", "500", "26", "40,121,36,", "Válvula,Todo en orden", "555",
                DateTime.Today.AddHours(8), DateTime.Today.AddHours(9.5), "U01" }, report.Skip(1));
            // All three must be typed Servicio_Tecnico and tied to the report's server ID, the
            // photo under its own service name.
            var attachments = Harness.Sql("TOMZAPP", "SELECT NombreArchivo, Tipo, CodigoNube FROM ZenletixApp_Archivos_Adjuntos ORDER BY ID");
            Assert.Equal(new[]
            {
                new object[] { "Firma Cliente", "Servicio_Tecnico", report[0] },
                new object[] { "Firma Técnico", "Servicio_Tecnico", report[0] },
                new object[] { "Imagen servicio técnico", "Servicio_Tecnico", report[0] },
            }, attachments);
        }
    
        [Fact]
        public void ServiceReportSectionsOpenFromTheirRadioButtons()
        {
            Harness.LogIn();
            ServerCustomers();
            // Type 181 has its own section with a gas percentage that is validated on save.
            Harness.Replace(new Cls_Tipo_Reporte { Codigo = 25, NOMBRE = "Instalación" }, new Cls_Tipo_Reporte { Codigo = 181, NOMBRE = "Retiro de tanque" });
            Harness.Sql("TOMZAPP", "DELETE FROM ZenletixApp_VISITAS_TECNICAS");
            // C100 is also put in the phone's local customer list under route R1.
            Harness.Replace(new Cls_CLIENTES { CODIGO = "C100", NOMBRE = "Panadería Sol", ID_VENDEDOR = "R1" });
            using var phone = Harness.Start();
            // Opens a fresh report, searches pan and takes row 0, and fills the fields every type
            // needs. It then picks the type in the combo, checks the radio button of the same
            // name, and runs the section's own commands before saving and confirming.
            void Report(string type, params string[] section)
            {
                phone.Do("menu SERVICIO TÉCNICO");
                phone.Do("tap buscar.png");
                phone.Do("type BuscaCliente pan");
                phone.Do("tap B.Cliente");
                phone.Do("row lsvDetalle 0");
                foreach (var line in new[] { "type TxtContacto María", "type TxtTelefono 8888", "type TxtCorreo m@example.com", "type TxtDireccion Centro",
                    "type TxtObservaciones Bien", "pick ComboReporte " + type, "check " + type }.Concat(section))
                    phone.Do(line);
                phone.Do("tap save.png");
                phone.Do("answer OK");
            }
            // The Instalación section's two boxes are checked in the order 112, then 113.
            Report("Instalación", "check Che112", "check Che113");
            // The lone dot is rejected at the first save; once 35 is typed, the helper's own save
            // sends the report.
            Report("Retiro de tanque", "type TxtPorcentajeGas .", "tap save.png", "answer OK", "type TxtPorcentajeGas 35");

            var reports = Harness.Sql("TOMZAPP", "SELECT ID_TIPO_VISITA, ID_TIPOS_DETALLES, PorcentajeGas FROM ZenletixApp_VISITAS_TECNICAS ORDER BY ID");
            // Instalación comes back as 113,112, with PorcentajeGas 0. The removal report carries
            // none of the earlier checks and sends 35.
            Assert.Equal(new[] { new object[] { "25", "113,112,", 0m }, new object[] { "181", "", 35m } }, reports);
        }

        [Fact]
        public void AdvisorVisitNeedsTheCustomerAndPriorityThenIsSent()
        {
            Harness.LogIn();
            Harness.Sql("TOMZAPP", "DELETE FROM ZenletixApp_Visitas_Asesoras");
            var log = new StringWriter();
            using var phone = Harness.Start(log);
            phone.Do("menu Visita Asesoras");
            // On an empty form, the first check to fail is the customer's name.
            phone.Do("tap save.png");
            Assert.Contains("alert Error: Ingresar nombre del cliente.", log.ToString());
            phone.Do("answer OK");
            phone.Do("type TxtNombre Soda La Esquina");
            phone.Do("type TxtContacto Jorge Mora");
            phone.Do("type TxtDireccion Frente a la escuela");
            phone.Do("type TxtTelefono 22223333");
            phone.Do("type TxtCorreo jorge@example.com");
            // A word for the tank count is rejected; 2 passes.
            phone.Do("type TxtCantidadTanque dos");
            phone.Do("tap save.png");
            Assert.Contains("alert Error: Ingresar cantidad de tanques.", log.ToString());
            phone.Do("answer OK");
            phone.Do("type TxtCantidadTanque 2");
            phone.Do("tap save.png");
            // Priority is checked after the tank count, so it fails only once the count is valid.
            Assert.Contains("alert Error: Prioridad.", log.ToString());
            phone.Do("answer OK");
            phone.Do("pick Prioridad Alta");
            phone.Do("pick ComboCompetencia Petro");
            phone.Do("check ChePatente");
            phone.Do("tap save.png");
            phone.Do("answer OK");

            // CantidadTanques is numeric 2, while Patente and Funcionamiento are sent as the texts
            // True and False from the checked and unchecked boxes.
            Assert.Equal(new object[] { "Soda La Esquina", "Jorge Mora", "Frente a la escuela", "22223333", 2, "Alta", "True", "False", "Petro", "U01" },
                Harness.Sql("TOMZAPP", @"SELECT NombreCliente, Contacto, Direccion, Telefono, CantidadTanques, Prioridad, Patente, Funcionamiento, Competencia, UsuarioIntGrado
                    FROM ZenletixApp_Visitas_Asesoras").Single());
        }

        [Fact]
        public void NearMeListsTheCustomersInTheBoxAroundTheFix()
        {
            Harness.LogIn();
            Harness.Replace(RutaNorte);
            Harness.Replace(new Cls_CLIENTES { CODIGO = "C100", NOMBRE = "Panadería Sol", NOMBRE_COMERCIAL = "Sol", ID_VENDEDOR = "R1", COORDENADASGPS = "LAT: 9.9300|LONGI: -84.0800" },
                new Cls_CLIENTES { CODIGO = "C200", NOMBRE = "Ferretería Luna", NOMBRE_COMERCIAL = "Luna", ID_VENDEDOR = "R1", COORDENADASGPS = "LAT: 9.9400|LONGI: -84.0800" },
                new Cls_CLIENTES { CODIGO = "C400", NOMBRE = "Bazar Norte", NOMBRE_COMERCIAL = "Bazar", ID_VENDEDOR = "R1", COORDENADASGPS = "LAT: 9.9340|LONGI: -84.0830" });
            using var phone = Harness.Start();
            phone.Do("menu VISITAS TÉCNICA");
            phone.Do("tap buscar.png");
            // The position is 9.9310, -84.0790. Panadería Sol lies 0.0010 away on both axes and
            // Bazar Norte 0.0030 and 0.0040, both inside the box. Ferretería Luna lies 0.0090 away
            // in latitude and outside, so the box's half-size falls between those offsets.
            Environment.SetEnvironmentVariable("PHONE_GPS", "9.9310,-84.0790");
            var screen = "";
            // Run under es-CR, so the dotted position and the stored LAT and LONGI texts must
            // still be read as the same numbers as under a dot culture.
            try { Harness.WithDecimalComma(() => { phone.Do("tap ubicacion.png"); screen = phone.Screen(); }); }
            finally { Environment.SetEnvironmentVariable("PHONE_GPS", null); }
            Assert.Contains("label TxtLista: Lista por GPS", screen);
            Assert.Contains("Panadería Sol", screen);
            Assert.Contains("Bazar Norte", screen);
            Assert.DoesNotContain("Ferretería Luna", screen);
        }
    }
}
