// Stand-in for Xamarin.Essentials (Geolocation and its exceptions), written for DranoTor from
// the app's calls. There is no GPS: the last known location is whatever a host or test set.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class Location
    {
        public Location()
        {
        }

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
        /// <summary>What GetLastKnownLocationAsync answers; null (no fix yet) until a host or test sets it.</summary>
        public static Location LastKnownLocation { get; set; }

        /// <summary>If set, GetLastKnownLocationAsync throws it (e.g. a PermissionException), to drive the app's catch blocks.</summary>
        public static Exception LastKnownLocationError { get; set; }

        public static Task<Location> GetLastKnownLocationAsync()
        {
            var error = LastKnownLocationError;
            if (error != null)
                return Task.FromException<Location>(error);
            var location = LastKnownLocation;
            // A copy, so the caller cannot change what later calls answer.
            return Task.FromResult(location == null ? null : new Location(location.Latitude, location.Longitude));
        }
    }

    /// <summary>The device has no such feature.</summary>
    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException() { }
        public FeatureNotSupportedException(string message) : base(message) { }
        public FeatureNotSupportedException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>The feature exists but is switched off (e.g. location services).</summary>
    public class FeatureNotEnabledException : InvalidOperationException
    {
        public FeatureNotEnabledException() { }
        public FeatureNotEnabledException(string message) : base(message) { }
        public FeatureNotEnabledException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>The user did not grant the permission.</summary>
    public class PermissionException : UnauthorizedAccessException
    {
        public PermissionException(string message) : base(message) { }
    }
}
