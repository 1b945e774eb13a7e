// Stand-in for the phone's half of Xamarin.Essentials: the platform assembly that replaces the
// package's placeholder at run time on a device. Same assembly name and version as the package's,
// only the members the app calls. Settings: PHONE_GPS ("lat,lon") is the fix, PHONE_PHOTO the
// picked or taken photo.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum NetworkAccess { Unknown = 0, None = 1, Local = 2, ConstrainedInternet = 3, Internet = 4 }

    public static class Connectivity
    {
        /// <summary>
        /// Always reports Internet, unlike Xamarin.Essentials, which reads the device's actual
        /// connection.
        /// </summary>
        public static NetworkAccess NetworkAccess => NetworkAccess.Internet;
    }

    public enum GeolocationAccuracy { Default = 0, Lowest = 1, Low = 2, Medium = 3, High = 4, Best = 5 }

    public class GeolocationRequest
    {
        public GeolocationAccuracy DesiredAccuracy { get; set; }
        public TimeSpan Timeout { get; set; }
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public static class Geolocation
    {
        public static Task<Location> GetLastKnownLocationAsync() => Task.FromResult(Fix());

        public static Task<Location> GetLocationAsync(GeolocationRequest request) => Task.FromResult(Fix());

        static Location Fix()
        {
            var gps = Environment.GetEnvironmentVariable("PHONE_GPS");
            if (string.IsNullOrEmpty(gps))
                return null;
            var parts = gps.Split(',');
            return new Location(double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture));
        }
    }

    public enum PermissionStatus { Unknown = 0, Denied = 1, Disabled = 2, Granted = 3, Restricted = 4 }

    public static class Permissions
    {
        /// <summary>
        /// Both checks report Granted without asking anyone, where Xamarin.Essentials returns the
        /// user's actual choice and RequestAsync shows the system prompt.
        /// </summary>
        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new() =>
            Task.FromResult(PermissionStatus.Granted);

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new() =>
            Task.FromResult(PermissionStatus.Granted);

        public abstract class BasePermission
        {
        }

        public class BasePlatformPermission : BasePermission
        {
        }

        public class LocationWhenInUse : BasePlatformPermission
        {
        }
    }

    public class MediaPickerOptions
    {
        public string Title { get; set; }
    }

    public class FileBase
    {
        public FileBase(string fullPath)
        {
            FullPath = fullPath;
            FileName = Path.GetFileName(fullPath);
        }

        public string FullPath { get; }
        public string FileName { get; set; }

        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
    }

    public class FileResult : FileBase
    {
        public FileResult(string fullPath) : base(fullPath)
        {
        }
    }

    public static class MediaPicker
    {
        public static bool IsCaptureSupported => true;

        public static Task<FileResult> PickPhotoAsync(MediaPickerOptions options = null) => Task.FromResult(Photo());

        public static Task<FileResult> CapturePhotoAsync(MediaPickerOptions options = null) => Task.FromResult(Photo());

        // No photo set: the user cancelled the picker.
        static FileResult Photo()
        {
            var photo = Environment.GetEnvironmentVariable("PHONE_PHOTO");
            return string.IsNullOrEmpty(photo) ? null : new FileResult(photo);
        }
    }

    public static class Launcher
    {
        public static Task OpenAsync(Uri uri)
        {
            // Only prints the address to the console; Xamarin.Essentials would open it in the
            // platform's handler, such as the browser.
            Console.WriteLine("open " + uri);
            return Task.CompletedTask;
        }
    }

    public static class VersionTracking
    {
        // The installed app's version: the version of the app's own assembly, which is the caller.
        public static string CurrentVersion
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => Assembly.GetCallingAssembly().GetName().Version.ToString(3);
        }
    }
}
