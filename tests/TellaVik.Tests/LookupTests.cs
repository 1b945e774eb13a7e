/*
 * End-to-end tests of the phone's lookup pages under the "Consultas varias" menu. Each case seeds
 * records through Harness, drives a started phone with text commands, and then checks the screen
 * text or the server database. QueryPages and DetailPages build xUnit member-data rows that pair a
 * page button with a deferred Action, so the seeding runs inside the test after Harness.LogIn
 * rather than when the cases are built. The first theory checks date filtering and the sending of
 * pending records. The second checks that a picked record shows only its own lines, and the last
 * fact checks how a departure, its recharge and its arrival are compared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using TellaVik.Clases;
using Xunit;

namespace TellaVik.Tests
{
    public class LookupTests
    {
        /// <summary>
        /// Fixed 10:00 timestamp on the chosen day. Page seeds one record at this time, one two
        /// hours later and one a day earlier, so a query of this day must find exactly two.
        /// </summary>
        static readonly DateTime Day = new DateTime(2026, 11, 20, 10, 0, 0);

        /// <summary>
        /// Builds one QueryPages row: the button text, the server table suffix, the local table
        /// name (the record class name, which the test queries directly), and an Action handing
        /// three factory-made records to Harness.Replace. Two are pending on the chosen day, at
        /// 10:00 and 12:00, and one is processed, from the day before. The factory receives the
        /// timestamp and the processed flag so each class can put them in its own properties.
        /// </summary>
        static object[] Page<T>(string button, string serverTable, Func<DateTime, bool, T> record) =>
            new object[] { button, serverTable, typeof(T).Name, (Action)(() => Harness.Replace(record(Day, false), record(Day.AddHours(2), false), record(Day.AddDays(-1), true))) };

        /// <summary>
        /// Renders a timestamp as year-month-day and 24-hour time, for the classes that keep a text
        /// copy of their date beside the DateTime, so both carry the same moment.
        /// </summary>
        static string Text(DateTime d) => d.ToString("yyyy-MM-dd HH:mm:ss");

        /// <summary>
        /// One case per lookup page. The classes name their date and processed properties
        /// differently (Fecha, FechaHoy, FECHA, FechaHora; Procesado, PROCESADO), and each factory
        /// maps both values onto its own names. The invoice factory takes its number from the hour,
        /// so the chosen day's records get F-10 and F-12, while the processed one a day earlier,
        /// also at 10:00, gets F-10 again.
        /// </summary>
        public static IEnumerable<object[]> QueryPages() => new[]
        {
            Page("CONSULTA VISITAS ASESORAS", "Visitas_Asesoras", (d, p) => new Cls_Visita_Asesoras { NombreCliente = "Soda", Fecha = d, Procesado = p }),
            Page("CONSULTA VISITAS TÉCNICAS", "Visitas_ERP", (d, p) => new Cls_Visitas_ERP { NombreCliente = "Panadería", Fecha = d, Procesado = p }),
            Page("CONSULTA REPORTE SERVICIO TECNICO", "VISITAS_TECNICAS", (d, p) => new Cls_ReporteServicioTecnico { NombreCliente = "Panadería", FechaHoy = d, PROCESADO = p }),
            Page("CONSULTA SOLICITUD MANTENIMIENTO CORRECTIVO", "TRABAJOS_REALIZAR", (d, p) => new Cls_Solicitud_Mantenimiento_Correctivo { Comentario = "Frenos", FECHA = d, PROCESADO = p }),
            Page("CONSULTA DESCARGAS", "Descargas_Graneleras_VRS_Facturacion", (d, p) => new Cls_Descargas_Graneleras_VRS_Facturacion { Nplaca = "GRA808", Fecha = d, Procesado = p }),
            Page("CONSULTA CARGAS", "Cargas_Graneleras_VRS_Facturacion", (d, p) => new Cls_Cargas_Graneleras_VRS_Facturacion { Nplaca = "GRA808", FechaHora = d, Procesado = p }),
            Page("CONSULTA REMESAS", "Remesa_Cilindros", (d, p) => new Cls_Remesas_Cilindros { Tipo = "Salida", Ruta = "R1", Fecha = d, HoraFecha = Text(d), Procesado = p }),
            Page("CONSULTA SUMINISTRO COMBUSTIBLE POR UNIDAD", "Suministro_Combustible_Unidades", (d, p) => new Cls_Suministro_Combustible_Unidades { Nplaca = "ABC123", Fecha = d, FechaHora = Text(d), Procesado = p }),
            Page("CONSULTA COMPRAS RECOPE", "Compras_RECOPE", (d, p) => new Cls_Compras_RECOPE { NumeroFactura = "F-" + d.Hour, Fecha = d, HoraFecha = Text(d), Procesado = p }),
            Page("CONSULTA TRASLADO A TANQUES", "TRASLADOS_A_TANQUES", (d, p) => new Cls_TRASLADOS_A_TANQUES { Encargado = "Pedro", Fecha = d, HoraFecha = Text(d), Procesado = p }),
            Page("CONSULTA CORTES TANQUES", "Corte_De_Tanques", (d, p) => new Cls_Corte_De_Tanques { Encargado = "Pedro", Fecha = d, HoraFecha = Text(d), Procesado = p }),
            Page("CONSULTA ORDEN DE PRODUCCIÓN", "ORDEN_PRODUCCION", (d, p) => new Cls_ORDEN_PRODUCCION { Encargado = "Pedro", Fecha = d, HoraFecha = Text(d), Procesado = p }),
            Page("CONSULTA AJUSTE INVENTARIO", "Ajuste_Inventario", (d, p) => new Cls_Ajuste_Inventario { Encargado = "Pedro", Fecha = d, HoraFecha = Text(d), Procesado = p }),
            Page("CONSULTA VALIDACIÓN DE CAMBIOS", "VALIDAR_CAMBIOS", (d, p) => new Cls__VALIDAR_CAMBIOS { Observaciones = "Cambios", Fecha = d, Procesado = p }),
            Page("CONSULTA TRASLADO DE CILINDROS", "TRASLADOS_DE_CILINDROS", (d, p) => new Cls_TRASLADO_DE_CILINDROS { Encargado = "Pedro", Fecha = d, HoraFecha = Text(d), Procesado = p }),
            Page("CONSULTA CORTES DE CILINDROS", "CORTES_CILINDROS", (d, p) => new Cls_ZenletixApp_CORTES_CILINDROS { Encargado = "Pedro", Fecha = d, HoraFecha = Text(d), Procesado = p }),
        };

        /// <summary>
        /// Counts the entries of list lsvDetalle in the screen text. It keeps what follows the
        /// first "list lsvDetalle:" marker, takes lines while they are empty or start with two
        /// spaces and "[", and counts those that begin with an index such as "  [0]". Allowing
        /// empty lines keeps the rest of the header line from ending the scan; the first other line
        /// does end it. A header followed by "  [0] ..." and "  [1] ..." and then a button line
        /// gives 2, while a screen without the list throws at the [1] index.
        /// </summary>
        static int Rows(Phone.Phone phone) =>
            Regex.Matches(phone.Screen().Split("list lsvDetalle:")[1].Split("\n").TakeWhile(l => l.Length == 0 || l.StartsWith("  [")).Aggregate("", (a, l) => a + l + "\n"), @"^  \[\d+\]", RegexOptions.Multiline).Count;

        /// <summary>
        /// DisableDiscoveryEnumeration keeps the rows, which carry delegates, from being enumerated
        /// at discovery time, so each case is built and seeded only when it runs.
        /// </summary>
        [Theory]
        [MemberData(nameof(QueryPages), DisableDiscoveryEnumeration = true)]
        public void QueryPageListsTheChosenDaysRecordsAndSendsThePendingOnes(string button, string serverTable, string localTable, Action records)
        {
            Harness.LogIn();
            // Seeding happens after LogIn and before Start, so the phone starts with the three
            // records already stored.
            records();
            // Empties the server table, so the count after Procesar holds only what this run sent.
            Harness.Sql("TOMZAPP", "DELETE FROM ZenletixApp_" + serverTable);
            using var phone = Harness.Start();
            phone.Do("menu Consultas varias");
            phone.Do("tap " + button);
            phone.Do("date FechaIngreso 2026-11-20");
            phone.Do("tap Consultar");
            // The chosen day lists its two pending records; the processed one from the day before
            // is not among them.
            Assert.Equal(2, Rows(phone));
            phone.Do("date FechaIngreso 2026-11-18");
            phone.Do("tap Consultar");
            // Nothing was stored two days earlier, so the list is empty.
            Assert.Equal(0, Rows(phone));
            // Procesar runs while the list shows nothing, so the two rows the server gets show
            // that sending does not depend on the listed records.
            phone.Do("tap Procesar");

            // Two rows: the two pending records; the one already marked processed is not sent
            // again.
            Assert.Equal(2, Harness.Sql("TOMZAPP", "SELECT * FROM ZenletixApp_" + serverTable).Count);
            // Cls_Version only serves as the row type of the query; an empty result means no
            // record of the page's local table is still flagged unprocessed.
            Assert.Empty(Harness.Local<Cls_Version>($"SELECT * FROM {localTable} WHERE Procesado = 0"));
        }
    
        /// <summary>A record of the chosen day, its lines, and a line of another record that its page must leave out.</summary>
        static object[] Detail<T>(string button, T record, Func<T, object[]> lines, string answer, params string[] shown) where T : new() =>
            new object[] { button, (Action)(() => { Harness.Replace(record); Harness.Replace(lines(record)); }), answer, shown };

        /// <summary>
        /// Reads the public ID property of any record by reflection and unboxes it as int, so it
        /// throws if the class has no such property or it is not an int. Detail calls the lines
        /// factory only after Harness.Replace has taken the header, so Id sees the header's ID as
        /// that call left it. Lines link to it, and decoy lines to ID + 1, a header that is not the
        /// chosen one.
        /// </summary>
        static int Id(object record) => (int)record.GetType().GetProperty("ID").GetValue(record);

        /// <summary>
        /// Each case seeds one processed header on the chosen day plus lines, one of which belongs
        /// to another header and holds "Otro", the text the test requires to be absent. The answer
        /// is the reply to a prompt shown after picking the row, or null when none is given; the
        /// two visit cases use it to pick the materials or the images list. The remittance case
        /// expects accessories of 8.00, the 3 + 5 cylinders of its two Q25R lines. The
        /// change-validation case links lines through IdNubeEncabezadoRemesa, 80 against 81, not
        /// through ID.
        /// </summary>
        public static IEnumerable<object[]> DetailPages() => new[]
        {
            Detail("CONSULTA DESCARGAS", new Cls_Descargas_Graneleras_VRS_Facturacion { Fecha = Day, Procesado = true }, h => new object[] {
                new Cls_Descargas_Graneleras_VRS_Facturacion_Detalles { ID_Encabezado = Id(h), CantidadLitros = 1200.5f, Observaciones = "Cliente A" },
                new Cls_Descargas_Graneleras_VRS_Facturacion_Detalles { ID_Encabezado = Id(h) + 1, CantidadLitros = 1, Observaciones = "Otro" } }, null, "1200.5", "Cliente A"),
            Detail("CONSULTA REMESAS", new Cls_Remesas_Cilindros { Tipo = "Salida", Fecha = Day, Procesado = true }, h => new object[] {
                new Cls_Remesas_Cilindros_Detalle { CodigoRemesa = Id(h), TipoCilindro = "Normal", Capacidad = "Q25", StatusCilindro = "Lleno", CantidadCilindros = 12 },
                new Cls_Remesas_Cilindros_Detalle { CodigoRemesa = Id(h), TipoCilindro = "Cambios", Capacidad = "Q25R", StatusCilindro = "Vacío", CantidadCilindros = 3 },
                new Cls_Remesas_Cilindros_Detalle { CodigoRemesa = Id(h), TipoCilindro = "Normal", Capacidad = "Q25R", StatusCilindro = "Vacío", CantidadCilindros = 5 },
                new Cls_Remesas_Cilindros_Detalle { CodigoRemesa = Id(h) + 1, TipoCilindro = "Otro", Capacidad = "Q25", StatusCilindro = "Lleno", CantidadCilindros = 1 } }, null, "Normal", "Q25", "12", "Accesorios: 8.00"),
            Detail("CONSULTA ORDEN DE PRODUCCIÓN", new Cls_ORDEN_PRODUCCION { Fecha = Day, Procesado = true }, h => new object[] {
                new Cls_Orden_Produccion_Detalles { CodigoOrden = Id(h), TipoCilindro = "Normal", Capacidad = "Q25", StatusCilindro = "Lleno", CantidadCilindros = 14 },
                new Cls_Orden_Produccion_Detalles { CodigoOrden = Id(h) + 1, TipoCilindro = "Otro" } }, null, "Normal", "14"),
            Detail("CONSULTA VALIDACIÓN DE CAMBIOS", new Cls__VALIDAR_CAMBIOS { Fecha = Day, IdNubeEncabezadoRemesa = 80, Procesado = true }, h => new object[] {
                new Cls_VALIDAR_CAMBIOS_DETALLES { IdNubeEncabezadoRemesa = 80, TipoCilindro = "Cambios", Capacidad = "Q25", CantidadCilindros = 1, ValidarCambio = true },
                new Cls_VALIDAR_CAMBIOS_DETALLES { IdNubeEncabezadoRemesa = 81, TipoCilindro = "Otro" } }, null, "Cambios", "Q25"),
            Detail("CONSULTA TRASLADO DE CILINDROS", new Cls_TRASLADO_DE_CILINDROS { Fecha = Day, Procesado = true }, h => new object[] {
                new Cls_TRASLADO_DE_CILINDROS_DETALLES { CodigoTraslado = Id(h), TipoCilindro = "Normal", Capacidad = "Q10", StatusCilindro = "Lleno", CantidadCilindros = 8 },
                new Cls_TRASLADO_DE_CILINDROS_DETALLES { CodigoTraslado = Id(h) + 1, TipoCilindro = "Otro" } }, null, "Q10", "8"),
            Detail("CONSULTA CORTES DE CILINDROS", new Cls_ZenletixApp_CORTES_CILINDROS { Fecha = Day, Procesado = true }, h => new object[] {
                new Cls_ZenletixApp_CORTES_CILINDROS_DETALLES { CodigoCorte = Id(h), TipoCilindro = "Normal", Capacidad = "Q45", StatusCilindro = "Vacío", CantidadCilindros = 30 },
                new Cls_ZenletixApp_CORTES_CILINDROS_DETALLES { CodigoCorte = Id(h) + 1, TipoCilindro = "Otro" } }, null, "Q45", "Vacío", "30"),
            Detail("CONSULTA VISITAS TÉCNICAS", new Cls_Visitas_ERP { Fecha = Day, Procesado = true }, h => new object[] {
                new Cls_Materiales { ID_Visita = Id(h), CodigoMaterial = 100, Material = "Tubo de cobre", Cantidad = 3 },
                new Cls_Materiales { ID_Visita = Id(h) + 1, Material = "Otro" } }, "Materiales", "Tubo de cobre", "100"),
            Detail("CONSULTA VISITAS TÉCNICAS", new Cls_Visitas_ERP { Fecha = Day, Procesado = true }, h => new object[] {
                new Cls_Archivos_Adjuntos { CodigoRegistro = Id(h), FileName = "Firma Cliente", Tipo = "Vista_ERP", PROCESADO = true },
                new Cls_Archivos_Adjuntos { CodigoRegistro = Id(h) + 1, FileName = "Otro", PROCESADO = true } }, "Imagenes", "Firma Cliente"),
            Detail("CONSULTA REPORTE SERVICIO TECNICO", new Cls_ReporteServicioTecnico { FechaHoy = Day, PROCESADO = true }, h => new object[] {
                new Cls_Archivos_Adjuntos { CodigoRegistroServicioTecnico = Id(h), FileName = "Firma Técnico", Tipo = "Servicio_Tecnico", PROCESADO = true },
                new Cls_Archivos_Adjuntos { CodigoRegistroServicioTecnico = Id(h) + 1, FileName = "Otro", PROCESADO = true } }, null, "Firma Técnico"),
        };

        /// <summary>
        /// Opens the only record of the chosen day and checks the whole screen text against the
        /// case's expected strings.
        /// </summary>
        [Theory]
        [MemberData(nameof(DetailPages), DisableDiscoveryEnumeration = true)]
        public void DetailPageShowsTheLinesOfTheChosenRecord(string button, Action records, string answer, string[] shown)
        {
            Harness.LogIn();
            records();
            using var phone = Harness.Start();
            phone.Do("menu Consultas varias");
            phone.Do("tap " + button);
            phone.Do("date FechaIngreso 2026-11-20");
            phone.Do("tap Consultar");
            // Row 0 is the seeded header, since no other record was stored for that day.
            phone.Do("row lsvDetalle 0");
            if (answer != null)
                phone.Do("answer " + answer);

            var screen = phone.Screen();
            Assert.All(shown, text => Assert.Contains(text, screen));
            // Every decoy line carries "Otro" and no header does, so finding it anywhere on screen
            // means lines of another record were shown.
            Assert.DoesNotContain("Otro", screen);
        }

        /// <summary>
        /// Compares an arrival with the departure and recharge it belongs to, first per capacity
        /// and then per cylinder line.
        /// </summary>
        [Fact]
        public void RemittanceComparisonSetsArrivalAgainstDepartureAndRecharge()
        {
            Harness.LogIn();
            // The departure leaves at 06:00. The recharge and arrival ids below carry a user code
            // and the departure's HoraFecha text, and all three records fall on the same day, at
            // 06:00, 12:00 and 17:00.
            var salida = new Cls_Remesas_Cilindros { Tipo = "Salida", HoraFecha = "2026-11-20 06:00:00", Fecha = Day.AddHours(-4) };
            var recarga = new Cls_Remesas_Cilindros { Tipo = "Recarga", IdRemesa = "U01|2026-11-20 06:00:00|Recarga", Fecha = Day.AddHours(2) };
            var llegada = new Cls_Remesas_Cilindros { Tipo = "Llegada", IdRemesa = "U01|2026-11-20 06:00:00|Llegada", Fecha = Day.AddHours(7) };
            Harness.Replace(salida, recarga, llegada);
            // Builds a Normal cylinder line linked through CodigoRemesa to a header's ID, read
            // after that header was handed to Harness.Replace.
            Cls_Remesas_Cilindros_Detalle Line(Cls_Remesas_Cilindros remesa, string capacidad, string status, int cantidad) =>
                new Cls_Remesas_Cilindros_Detalle { CodigoRemesa = remesa.ID, TipoCilindro = "Normal", Capacidad = capacidad, StatusCilindro = status, CantidadCilindros = cantidad };
            // Departure: Q25 full 40 and Q10 full 10. Recharge: Q25 full 5. Arrival: Q25 empty 30,
            // Q25 full 12 and Q10 empty 10.
            Harness.Replace(Line(salida, "Q25", "Lleno", 40), Line(salida, "Q10", "Lleno", 10), Line(recarga, "Q25", "Lleno", 5),
                Line(llegada, "Q25", "Vacío", 30), Line(llegada, "Q25", "Lleno", 12), Line(llegada, "Q10", "Vacío", 10));
            using var phone = Harness.Start();
            phone.Do("menu Consultas varias");
            phone.Do("tap CONSULTA REMESAS");
            // Listing only arrivals makes row 0 the arrival record that the swipe action compares.
            phone.Do("pick EntradaSalida Llegada");
            phone.Do("date FechaIngreso 2026-11-20");
            phone.Do("tap Consultar");
            phone.Do("swipe lsvDetalle 0 Comparar");
            phone.Do("answer si");
            phone.Do("tap Compara Envases");
            var capacities = phone.Screen();
            // Per capacity, departure plus recharges make the total, and all arrival lines of that
            // capacity are summed. Q25 sends 40 + 5 = 45 and gets back 30 + 12 = 42, a difference
            // of 42 − 45 = −3; Q10 sends 10 and gets back 10, a difference of 0.
            Assert.Contains("[0] Capacidad: Q25 | Salida Inicial: 40 | Recargas: 5 | Total Salidas: 45 | Cant. Llegada: 42 | Diferencia: -3", capacities);
            Assert.Contains("[1] Capacidad: Q10 | Salida Inicial: 10 | Recargas: 0 | Total Salidas: 10 | Cant. Llegada: 10 | Diferencia: 0", capacities);
            phone.Do("tap Compara Cilindros");
            var cylinders = phone.Screen();
            // Per cylinder, type, capacity and status must all match. The full Q25 arrival line
            // gets the 40 + 5 sent out, while the empty Q25 line matches nothing sent and shows
            // zeros against its 30.
            Assert.Contains("Capacidad: Q25 | Salida Inicial: 40 | Recargas: 5 | Total Salidas: 45 | Cant. Llegada: 12 | Tipo: Normal | Status: Lleno", cylinders);
            Assert.Contains("Capacidad: Q25 | Salida Inicial: 0 | Recargas: 0 | Total Salidas: 0 | Cant. Llegada: 30 | Tipo: Normal | Status: Vacío", cylinders);
        }
    }
}
