// Stand-in for Xamarin.Essentials Permissions and Geolocation: the host grants every permission; the location
// comes from MITEDEX_LOCATION ("lat,lon"), else 0,0.
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Permissions
    {
        public abstract class BasePermission
        {
            public virtual Task<PermissionStatus> CheckStatusAsync() => Task.FromResult(PermissionStatus.Granted);

            public virtual Task<PermissionStatus> RequestAsync() => Task.FromResult(PermissionStatus.Granted);
        }

        public class Camera : BasePermission
        {
        }

        public class Photos : BasePermission
        {
        }

        public class LocationWhenInUse : BasePermission
        {
        }
    }

    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Granted
    }

    public static class Geolocation
    {
        /// <summary>
        /// The request, its accuracy included, is ignored in this stub, unlike in Essentials.
        /// </summary>
        public static Task<Location> GetLocationAsync(GeolocationRequest request)
        {
            double lat = 0, lon = 0;
            var parts = (Environment.GetEnvironmentVariable("MITEDEX_LOCATION") ?? string.Empty).Split(',');
            if (parts.Length == 2)
            {
                double.TryParse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out lat);
                double.TryParse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out lon);
            }
            return Task.FromResult(new Location(lat, lon));
        }
    }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy) => DesiredAccuracy = accuracy;

        public GeolocationAccuracy DesiredAccuracy { get; }
    }

    public enum GeolocationAccuracy
    {
        Default,
        Medium
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }
}
