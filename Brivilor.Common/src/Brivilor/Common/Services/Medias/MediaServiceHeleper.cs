/*
 * Gives synchronous callers a blocking wrapper over Download through TaskHelper.RunSync, returning
 * the bytes or null.
 */
using Brivilor.Core.Helpers;

namespace Brivilor.Common.Services.Medias;

public static class MediaServiceHeleper
{
    public static byte[] DownloadImage(this IMediaService mediaService, string imgUrl,
        bool useCache, bool force)
    {
        return TaskHelper.RunSync(async () => { return await mediaService.Download(imgUrl, useCache, force); });
    }
}
