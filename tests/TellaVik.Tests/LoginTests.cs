/*
 * Checks how the phone downloads the company's users, logs one in, and keeps its server-address
 * and hour-offset settings. Some tests start a phone in the shared test home with Harness.Start.
 * Others run a separate phone process in a fresh home through NewHome and RunPhone, so the address
 * it saves and the users it downloads belong to that home alone; that home's SQLite file is then
 * read through DatabaseOf. SEG_USUARIOS rows in the INTGRADO catalog are the source of every
 * download.
 */
using System;
using System.IO;
using System.Linq;
using TellaVik.Clases;
using TellaVik.Data;
using Xunit;

namespace TellaVik.Tests
{
    public class LoginTests
    {
        static void ServerUsers(params object[][] users)
        {
            Harness.Sql("INTGRADO", "DELETE FROM SEG_USUARIOS");
            foreach (var user in users)
                Harness.Sql("INTGRADO", "INSERT INTO SEG_USUARIOS (CODIGO, NOMBRE, PASSWORD, CORREO, CEDULA, ID_COMPANIA, ELIMINADO) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)", user);
        }

        /// <summary>
        /// Clears both the stored logged-in user and the downloaded list, so the next start must
        /// download again.
        /// </summary>
        static void NoLocalUsers()
        {
            Harness.Database.DeleteTodas_USUARIO_SQLITE_Async(null).Wait();
            Harness.Database.DeleteTodasUSUARIOSAsync().Wait();
        }

        /// <summary>
        /// Sorted cedulas of the downloaded users, so comparisons do not depend on download order.
        /// </summary>
        static string[] LocalUsers() => Harness.Database.GetUSUARIOSAsync().Result.Select(u => u.CEDULA).OrderBy(c => c).ToArray();

        [Fact]
        public void FirstShowDownloadsTheCompanysUsersAndTheLogoDownloadsThemAgain()
        {
            NoLocalUsers();
            ServerUsers(new object[] { "U01", "Ana Mora", "secreto", "ana@example.com", "101110111", 1, false },
                new object[] { "U02", "Otra Empresa", "x", "o@example.com", "202220222", 2, false },
                new object[] { "U03", "Borrado", "x", "b@example.com", "303330333", 1, true });
            // Starting the phone downloads users: only U01 remains, since U02 belongs to company 2
            // and U03 is marked deleted.
            using var phone = Harness.Start();
            Assert.Equal(new[] { "101110111" }, LocalUsers());

            // A user added after start shows up only once the logo tap and its confirmation
            // download the list again.
            Harness.Sql("INTGRADO", "INSERT INTO SEG_USUARIOS (CODIGO, NOMBRE, PASSWORD, CORREO, CEDULA, ID_COMPANIA, ELIMINADO) VALUES ('U04', 'Luis Solís', 'clave', 'l@example.com', '404440444', 1, 0)");
            phone.Do("tap logo2.png");
            phone.Do("answer si");
            Assert.Equal(new[] { "101110111", "404440444" }, LocalUsers());
        }

        [Fact]
        public void LoginChecksTheCedulaAndPasswordAgainstTheDownloadedUsers()
        {
            NoLocalUsers();
            ServerUsers();
            var log = new StringWriter();
            using var phone = Harness.Start(log);
            // With no downloaded users, the login refuses before checking either field.
            phone.Do("tap Ingresar");
            Assert.Contains("Lista de usuarios vacía", log.ToString());
            phone.Do("answer OK");

            ServerUsers(new object[] { "U01", "Ana Mora", "secreto", "ana@example.com", "101110111", 1, false });
            phone.Do("tap logo2.png");
            phone.Do("answer si");
            phone.Do("type txtusuario 101110111");
            phone.Do("type txtcontrasena otra");
            phone.Do("tap Ingresar");
            Assert.Contains("alert Alerta: Verifique su usuario/contraseña", log.ToString());
            phone.Do("answer Ok");

            phone.Do("type txtcontrasena secreto");
            phone.Do("tap Ingresar");
            Assert.Contains("Bienvenido: Ana Mora / Cédula: 101110111 / Versión: 1.0.0", phone.Screen());
            Assert.Equal("U01", Harness.Database.Get_USUARIO_SQLITE_Async(0).Result.IDUSUARIOINTEGRADO);
            // Neither local users table may hold the typed password as plain text.
            Assert.Empty(Harness.Local<Cls_USUARIOS>("SELECT CEDULA, PASSWORD FROM Cls_USUARIOS WHERE PASSWORD = 'secreto' UNION ALL SELECT CEDULA, PASSWORD FROM Cls_USUARIO_SQLITE WHERE PASSWORD = 'secreto'"));
        }

        [Fact]
        public void DeveloperLogoOpensItsAddress()
        {
            Harness.Database.DeleteTodas_USUARIO_SQLITE_Async(null).Wait();
            // Console output is captured only during the tap, where opening the developer's
            // address is reported, and restored in finally.
            var console = Console.Out;
            var opened = new StringWriter();
            using var phone = Harness.Start();
            Console.SetOut(opened);
            try { phone.Do("tap Horizontal.png"); }
            finally { Console.SetOut(console); }
            Assert.Contains("open http://www.developer.example/", opened.ToString());
        }

        static string NewHome()
        {
            // A fresh home with the .local/share folder where the app keeps its SQLite file, for a
            // phone run in its own process.
            var home = Directory.CreateTempSubdirectory("tellavik-phone-").FullName;
            Directory.CreateDirectory(Path.Combine(home, ".local", "share"));
            return home;
        }

        static DB_LITE DatabaseOf(string home) => new DB_LITE(Path.Combine(home, ".local", "share", "NornetraZenletixApp.db3"));

        [Fact]
        public void ServerScreenSavesTheTypedAddressAndTheNextStartUsesIt()
        {
            ServerUsers(new object[] { "U01", "Ana Mora", "secreto", "ana@example.com", "101110111", 1, false });
            var home = NewHome();
            // Unreachable server: the first download ends in the app's own message.
            var first = Harness.RunPhone(home, "127.0.0.1,1", "answer OK", "tap config.png", "answer si", "tap Guardar", "answer OK",
                "type txtServidor " + Harness.Address, "tap Guardar", "answer OK", "show");
            Assert.Contains("alert Alert: Error al cargar los Usuarios, verificar internet", first);
            // Saving with the address field still empty must be refused before the typed address
            // is saved.
            Assert.Contains("alert Alert: Debe ingresar la IP del servidor secundario.", first);
            Assert.DoesNotContain("crash", first);
            // The run must end on the alert asking to close the app after the new address is
            // saved.
            Assert.EndsWith("alert Alert: Favor cerrar la aplicación para terminar con la configuración del nuevo servidor. [OK]\n", first);

            // The environment still points at the dead port, so this login works only if the
            // address saved by the first run is used.
            var second = Harness.RunPhone(home, "127.0.0.1,1", "type txtusuario 101110111", "type txtcontrasena secreto", "tap Ingresar", "show");
            Assert.Contains("Bienvenido: Ana Mora", second);
        }

        [Fact]
        public void IceSavesItsAddressAndTigoGoesBackToTheDefault()
        {
            // Nothing starts again in a home that holds the ICE address.
            var home = NewHome();
            // The ICE button stores one fixed address as the only entry in that home's server
            // list.
            Harness.RunPhone(home, Harness.Address, "tap config.png", "answer si", "tap ICE", "answer OK");
            Assert.Equal(new[] { "203.0.113.107" }, DatabaseOf(home).GetListaServidorAsync().Result.Select(s => s.SERVIDOR));

            var saved = NewHome();
            // This home already holds a working address; TIGO must empty its server list, leaving
            // the environment's default.
            DatabaseOf(saved).SaveServidoresAsync(new Cls_Conexion { SERVIDOR = Harness.Address }).Wait();
            Harness.RunPhone(saved, "127.0.0.1,1", "tap config.png", "answer si", "tap TIGO", "answer OK");
            Assert.Empty(DatabaseOf(saved).GetListaServidorAsync().Result);
        }

        [Fact]
        public void HourOffsetIsSavedAndMovesTheAppsClock()
        {
            var home = NewHome();
            // A word for the hour count must be rejected, and 3 is then saved as the only offset
            // row.
            var output = Harness.RunPhone(home, Harness.Address, "tap config.png", "answer si", "check CheHoras",
                "type txtCantidadHoras tres", "tap Guardar#2", "answer OK", "type txtCantidadHoras 3", "tap Guardar#2", "answer OK");
            Assert.Contains("alert Alert: Valor invalido.", output);
            Assert.Equal(new[] { 3 }, DatabaseOf(home).GetListaHorasAsync().Result.Select(h => h.CantidadHoras));

            // The offset is set in the shared test home, read when a phone starts there, and
            // removed in finally so other tests see the real clock.
            Harness.Database.DeleteTodasHorasAsync().Wait();
            Harness.Database.SaveCantidadHorasAsync(new Cls_Actualiza_Hora { CantidadHoras = 3 }).Wait();
            try
            {
                Harness.Start().Dispose();
                // With 3 hours saved, the adjusted time must be Now plus 3 hours within 0.01 h,
                // about 36 seconds.
                Assert.InRange((Harness.Database.GetAdjustedDateTime() - DateTime.Now).TotalHours, 2.99, 3.01);
            }
            finally
            {
                Harness.Database.DeleteTodasHorasAsync().Wait();
            }
        }
    }
}
