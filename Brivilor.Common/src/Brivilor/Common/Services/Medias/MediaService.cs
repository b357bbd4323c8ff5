/*
 * Builds image URLs from the configured base URL and picks the icon that stands for a set of
 * categories. It also downloads media bytes, with an optional disk cache keyed by a hash of the
 * URL. Downloads fail softly: a non-OK status or an exception is logged as a warning and yields
 * null, so callers must handle a null array.
 */
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Brivilor.Common.Models;
using Brivilor.Core;
using Brivilor.Core.Helpers;

namespace Brivilor.Common.Services.Medias;

public class MediaService : IMediaService
{
    public MediaServiceConfiguration Configuration { get; }

    public MediaService(MediaServiceConfiguration configuration)
    {
        Configuration = configuration;
        var path = Path.Combine(App.Current.CacheFolder, "Downloads");
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }

        PathHelper.EnsureDirectory(path);
    }

    /// <summary>
    /// Width and then height are appended as extra path segments. For id "42" with width 100 and
    /// height 50 the URL is BaseUrl/image/42/100/50, and a height given alone gives
    /// BaseUrl/image/42/50. A null or empty id returns null.
    /// </summary>
    public string GetMediaUrl(string mediaId, int? width = null, int? height = null)
    {
        if (string.IsNullOrEmpty(mediaId))
        {
            return null;
        }

        string url = UrlHelper.CombineUrl(Configuration.BaseUrl, "image", mediaId);
        if (width.HasValue)
        {
            url = UrlHelper.CombineUrl(url, width.ToString());
        }

        if (height.HasValue)
        {
            url = UrlHelper.CombineUrl(url, height.ToString());
        }

        return url;
    }

    /// <summary>
    /// A single category is used as is. With several, the first root-level one (NodeLevel 0) is
    /// taken. IconInfo.MultiColor is returned whenever IconInfo.From yields null.
    /// </summary>
    public IconInfo GetMainIcon(IEnumerable<Models.Brivilor.Categorie> categories)
    {
        Models.Brivilor.Categorie category = null;
        if (categories != null && categories.Count() == 1)
        {
            category = categories.FirstOrDefault();
        }
        else if (categories != null && categories.Any())
        {
            category = categories.FirstOrDefault(p => p.NodeLevel == 0);
        }

        return IconInfo.From(category) ?? IconInfo.MultiColor;
    }

    public async Task<byte[]> Download(string url, bool useCache, bool force = false)
    {
        var uri = new Uri(url);
        // The cache name is the host, an underscore and the 64 uppercase hex characters of the
        // SHA-256 of path and query. Scheme and port are not part of the key.
        var fileName = $"{uri.Host}_{Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(uri.PathAndQuery)))}";
        string cachePath = null;
        if (useCache)
        {
            var basePath = Path.Combine(App.Current.DataFolder, App.Current.CacheFolder, "Downloads");
            cachePath = Path.Combine(basePath, fileName);
            // force bypasses an existing cached copy, and the fresh download still overwrites it.
            if (!force && File.Exists(cachePath))
            {
                return await File.ReadAllBytesAsync(cachePath);
            }
        }

        try
        {
            using (var handler = new HttpClientHandler())
            {
                using (var client = new HttpClient(handler))
                {
                    App.Current.Log($"Downloading {url} on thread {Thread.CurrentThread.Name}");
                    try
                    {
                        var response = await client.GetAsync(uri);
                        // Only 200 counts as success, so a 204 also returns null and nothing is
                        // cached.
                        if (response.StatusCode != HttpStatusCode.OK)
                        {
                            App.Current.LogWarn($"Error downloading media. Server returned status code: {response.StatusCode}");
                            return null;
                        }

                        var allBytes = await response.Content.ReadAsByteArrayAsync();
                        if (useCache)
                        {
                            await File.WriteAllBytesAsync(cachePath, allBytes);
                        }

                        return allBytes;
                    }
                    catch (HttpRequestException httpException)
                    {
                        // No network connection, downloading the media will fail
                        App.Current.LogWarn($"Error downloading media: {url} : {httpException.Message}");
                        return null;
                    }
                    catch (Exception e)
                    {
                        // The media couldn't be downloaded to due an error
                        App.Current.LogWarn($"Error downloading media: {url} : {e.Message}");
                        return null;
                    }
                }
            }
        }
        catch (Exception e)
        {
            App.Current.LogWarn($"Error downloading media: {url} : {e.Message}");
            return null;
        }
    }
}
