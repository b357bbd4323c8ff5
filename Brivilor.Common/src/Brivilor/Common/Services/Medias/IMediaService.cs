/*
 * Media contract: build a media URL with an optional width and height, pick the main icon for a
 * set of categories, and download image bytes with optional caching and a force flag.
 */
using Brivilor.Common.Models;
using Brivilor.Common.Models.Brivilor;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brivilor.Common.Services.Medias
{
    public interface IMediaService
    {
        string GetMediaUrl(string mediaId, int? width = null, int? height = null);

        IconInfo GetMainIcon(IEnumerable<Categorie> categories);
        Task<byte[]> Download(string imageUrl, bool useCache, bool force = false);
    }
}
