// Stand-in for Microsoft.Maui.Devices (DeviceInfo, DevicePlatform, DeviceIdiom, DeviceDisplay): an Android phone.
namespace Microsoft.Maui.Devices;

public readonly record struct DevicePlatform(string Name)
{
    public static DevicePlatform Android { get; } = new("Android");
    public static DevicePlatform iOS { get; } = new("iOS");
    public static DevicePlatform Unknown { get; } = new("Unknown");

    public override string ToString() => Name;
}

public readonly record struct DeviceIdiom(string Name)
{
    public static DeviceIdiom Phone { get; } = new("Phone");
    public static DeviceIdiom Tablet { get; } = new("Tablet");
    public static DeviceIdiom Unknown { get; } = new("Unknown");

    public override string ToString() => Name;
}

/// <summary>
/// Fixed values of an Android phone, where MAUI reads platform, version, model, maker and idiom
/// from the running device.
/// </summary>
public static class DeviceInfo
{
    public static DevicePlatform Platform => DevicePlatform.Android;
    public static string VersionString => "14";
    public static string Model => "Device stand-in";
    public static string Manufacturer => "Brivilor";
    public static DeviceIdiom Idiom => DeviceIdiom.Phone;
}

public readonly record struct DisplayInfo(double Width, double Height, double Density);

public static class DeviceDisplay
{
    /// <summary>A 1080 x 2340 pixel phone screen.</summary>
    public static DisplayInfo MainDisplayInfo { get; } = new(1080, 2340, 2.75);
}
