using System;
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
    }
}
