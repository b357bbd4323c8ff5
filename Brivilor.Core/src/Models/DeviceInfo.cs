/*
 * Holds device and app details: platform, app version and build number, screen width, height and
 * pixel ratio, and model, OS version, manufacturer, idiom and model name.
 */
namespace Brivilor.Core.Models;

public class DeviceInfo
{
    public string Platform { get; set; }

    public string AppVersion { get; set; }
    public string AppBuildNumber { get; set; }

    public double Width { get; set; }
    public double Height { get; set; }
    public double PixelRatio { get; set; }

    public string Model { get; set; }
    public string OSVersion { get; set; }
    public string Manufacturer { get; set; }
    public string Idiom { get; set; }

    public string ModelName { get; set; }
}
