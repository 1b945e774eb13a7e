using System;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace TellaVik.Services
{
    public static class FnGlobales
    {
        /// <summary>
        /// La posición del teléfono como la toman las demás páginas: la última conocida o, si no hay, una lectura
        /// nueva. Nunca es null: sin posición devuelve 0,0.
        /// </summary>
        public static async Task<ClsLocalizacion> ObtieneGPS()
        {
            var location = await Geolocation.GetLastKnownLocationAsync();
            if (location == null)
            {
                location = await Geolocation.GetLocationAsync(new GeolocationRequest
                {
                    DesiredAccuracy = GeolocationAccuracy.Medium,
                    Timeout = TimeSpan.FromSeconds(30)
                });
            }
            var gps = new ClsLocalizacion();
            if (location != null)
            {
                gps.LATITUD = location.Latitude;
                gps.LONGITUD = location.Longitude;
            }
            return gps;
        }

        /// <summary>
        /// Lo que el teléfono guarda de una contraseña: su derivación PBKDF2 con la cédula como sal, nunca el texto.
        /// </summary>
        public static string ResumenClave(string cedula, string clave)
        {
            using (var pbkdf2 = new Rfc2898DeriveBytes(clave ?? "", Encoding.UTF8.GetBytes("TellaVik" + cedula), 10000))
                return Convert.ToBase64String(pbkdf2.GetBytes(32));
        }
    }
}
