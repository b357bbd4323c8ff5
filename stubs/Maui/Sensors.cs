// Stand-in for Microsoft.Maui.Devices.Sensors (Geolocation, Location): the position the device sets.
namespace Microsoft.Maui.Devices.Sensors;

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

public interface IGeolocation
{
    Task<Location?> GetLastKnownLocationAsync();
}

public static class Geolocation
{
    static Location? _lastKnownLocation;

    public static IGeolocation Default { get; } = new GeolocationImplementation();

    /// <summary>Hook for the device: the GPS position; null when the device has none.</summary>
    internal static void SetLastKnownLocation(Location? location) => _lastKnownLocation = location;

    sealed class GeolocationImplementation : IGeolocation
    {
        public Task<Location?> GetLastKnownLocationAsync() => Task.FromResult(_lastKnownLocation);
    }
}
