/*
 * Adapts search results, entities and media records to the media service's id-based URL and icon
 * methods by choosing which id or categories to pass. A null model or media flows through as null.
 */
using Brivilor.Common.Models;
using Brivilor.Common.Models.Brivilor;

namespace Brivilor.Common.Services.Medias;

public static class MediaServiceExtensions
{
    public static string GetMediaUrl(this IMediaService mediaService, SearchResult model,
        int? width = null, int? height = null)
    {
        return mediaService.GetMediaUrl(model?.Logo, width, height);
    }

    public static string GetMediaUrl(this IMediaService mediaService, Entite model,
        int? width = null, int? height = null)
    {
        // Takes the first media of logo type and goes through the EntiteMedia overload below,
        // which passes its IdMedia as text.
        return mediaService.GetMediaUrl(
            model?.Media?.FirstOrDefault(p => p.TypeMedia == Models.Brivilor.Enum.MediaImageTypeEnum.Logo), width, height);
    }

    public static IconInfo GetMainIcon(this IMediaService mediaService, SearchResult model)
    {
        return mediaService.GetMainIcon(model?.Categories);
    }

    public static IconInfo GetMainIcon(this IMediaService mediaService, Entite model)
    {
        // Gathers the categories of every activity and drops repeats by Categorie's own equality,
        // which decides whether GetMainIcon sees a single category.
        var cats = model?.Activities?.SelectMany(p => p.Categories)  // all categories
            .Distinct() // "remove" duplicates
            .ToArray();
        return mediaService.GetMainIcon(cats);
    }

    public static string GetMediaUrl(this IMediaService mediaService, EntiteMedia media,
        int? width = null, int? height = null)
    {
        // A null media short-circuits the whole chain to null, so the resulting URL is null.
        return mediaService.GetMediaUrl(media?.IdMedia.ToString(), width, height);
    }

    public static string GetMediaUrl(this IMediaService mediaService, CategorieMedia media,
        int? width = null, int? height = null)
    {
        return mediaService.GetMediaUrl(media?.IdMedia.ToString(), width, height);
    }
}
