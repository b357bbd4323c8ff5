/*
 * Holds the base URL that MediaService puts in front of every image URL it builds.
 */
namespace Brivilor.Common.Services.Medias;

public class MediaServiceConfiguration
{
    public string BaseUrl { get; set; }
}
