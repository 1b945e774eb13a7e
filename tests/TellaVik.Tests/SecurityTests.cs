/*
 * Security screen tests. They cover the support password gate and the tools it opens, the catalog
 * viewer, and the password change on the server.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace TellaVik.Tests
{
    public class SecurityTests
    {
        [Fact]
        public void SupportPasswordOpensTheToolsThatDeleteTheStoredUser()
        {
            Harness.LogIn();
            var log = new StringWriter();
            using (var phone = Harness.Start(log))
            {
                phone.Do("menu SEGURIDAD");
                // The tools stay hidden until the support password is accepted, and a wrong one
                // raises an error alert.
                Assert.DoesNotContain("borrar usuario", phone.Screen());
                phone.Do("type txtContrasena otra");
                phone.Do("tap Mostrar Configuración");
                Assert.Contains("alert Error: Contraseña incorrecta", log.ToString());
                phone.Do("answer OK");
                phone.Do("type txtContrasena SUPPORT_PASSWORD_PLACEHOLDER");
                phone.Do("tap Mostrar Configuración");
                phone.Do("tap borrar usuario");
                phone.Do("answer si");
                // After confirming the delete, no stored user with ID 0 remains.
                Assert.Null(Harness.Database.Get_USUARIO_SQLITE_Async(0).Result);
            }
            // A fresh start with no stored user must fall back to the login screen.
            using (var phone = Harness.Start())
                Assert.Contains("== Iniciar sesión ==", phone.Screen());
        }

        [Fact]
        public void VerCatalogosShowsTheSavedServersInTheGrid()
        {
            Harness.LogIn();
            Harness.Database.DeleteTodasServidoresAsync().Wait();
            Harness.Database.SaveServidoresAsync(new Clases.Cls_Conexion { SERVIDOR = "10.0.0.5" }).Wait();
            try
            {
                using var phone = Harness.Start();
                phone.Do("menu SEGURIDAD");
                phone.Do("type txtContrasena SUPPORT_PASSWORD_PLACEHOLDER");
                phone.Do("tap Mostrar Configuración");
                phone.Do("tap Ver Catalogos");
                phone.Do("pick Tabla Cls_Conexion");
                Assert.Matches(@"grid grid: ID \| SERVIDOR\n  \[0\] \d+ \| 10\.0\.0\.5", phone.Screen());
            }
            finally
            {
                // Removing the server rows in finally keeps the seeded address from leaking into
                // other tests even when an assertion fails.
                Harness.Database.DeleteTodasServidoresAsync().Wait();
            }
        }

        [Fact]
        public void PasswordChangesOnTheServerOnlyWithTheCurrentPassword()
        {
            Harness.Sql("INTGRADO", "DELETE FROM SEG_USUARIOS");
            Harness.Sql("INTGRADO", "INSERT INTO SEG_USUARIOS VALUES ('U01', 'Ana Mora', 'secreto', 'ana@example.com', '101110111', 1, 0)");
            Harness.LogIn();
            using var phone = Harness.Start();
            string Password() => (string)Harness.Sql("INTGRADO", "SELECT PASSWORD FROM SEG_USUARIOS WHERE CEDULA = '101110111'").Single()[0];

            phone.Do("menu SEGURIDAD");
            phone.Do("tap Actualizar Contraseña");
            phone.Do("type txtContrasenaActual secreto");
            phone.Do("tap Guardar");
            // A missing new password is reported before any server call, so the stored password
            // stays "secreto"; this alert is read from the screen rather than the log.
            Assert.Contains("alert Alert: Debe ingresar la contraseña nueva.", phone.Screen());
            phone.Do("answer OK");
            Assert.Equal("secreto", Password());

            phone.Do("type txtContrasenaActual equivocada");
            phone.Do("type txtContrasenaNueva nueva123");
            phone.Do("tap Guardar");
            phone.Do("answer OK");
            // A wrong current password also leaves the server password untouched.
            Assert.Equal("secreto", Password());

            // The form is reopened after the failed attempt, and only the right current password
            // changes the stored value to nueva123.
            phone.Do("tap Actualizar Contraseña");
            phone.Do("type txtContrasenaActual secreto");
            phone.Do("type txtContrasenaNueva nueva123");
            phone.Do("tap Guardar");
            phone.Do("answer OK");
            Assert.Equal("nueva123", Password());
        }
    }
}
