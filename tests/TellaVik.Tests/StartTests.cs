/*
 * Checks where the app starts: without a stored local user it opens the login screen, and with one
 * it opens the main shell showing the user's name, cedula and version.
 */
using TellaVik.Clases;
using Xunit;

namespace TellaVik.Tests
{
    public class StartTests
    {
        [Fact]
        public void WithoutStoredUserTheAppStartsAtLogin()
        {
            Harness.Database.DeleteTodas_USUARIO_SQLITE_Async(null).Wait();
            using var phone = Harness.Start();
            var screen = phone.Screen();
            Assert.Contains("== Iniciar sesión ==", screen);
            Assert.Contains("entry txtusuario", screen);
            Assert.Contains("button: Ingresar", screen);
        }

        [Fact]
        public void StoredUserStartsAtTheShellWithTheGreeting()
        {
            Harness.Database.DeleteTodas_USUARIO_SQLITE_Async(null).Wait();
            // The user is stored with ID 0, the same key the security test reads back.
            Harness.Database.Insert_USUARIO_SQLITE_Async(new Cls_USUARIO_SQLITE { ID = 0, nombre = "Ana Mora", CEDULA = "101110111" }).Wait();
            using var phone = Harness.Start();
            var screen = phone.Screen();
            Assert.Contains("== PRINCIPAL ==", screen);
            Assert.Contains("Bienvenido: Ana Mora / Cédula: 101110111 / Versión: 1.0.0", screen);
        }
    }
}
