/*
 * Wraps an ICacheService in a read-through pattern: a lookup returns the cached value when there
 * is one, and otherwise runs the caller's loader and stores its result. The string-key overloads
 * resolve the service from App.Current.ServiceProvider on every call. They log and swallow all
 * exceptions, so callers get null or a silent no-op instead of an exception. InvalidateAsync and
 * InvalidateAllAsync remove one entry or every entry through the same resolved service.
 */
namespace Brivilor.Common.Services.Cache;
public static class CacheServiceExtensions
{
    /// <summary>
    /// Throws if no ICacheService is registered; each caller below makes this call inside its own
    /// try/catch.
    /// </summary>
    private static ICacheService GetCacheService()
    {
        return App.Current.ServiceProvider.GetRequiredService<ICacheService>();
    }
    public static async Task<T> GetValueAsync<T>
    (
        this ICacheService service,
        string key,
        Func<Task<T>> loadHandler,
        string discriminant = null,
        TimeSpan? duration = null,
        bool save = true,
        bool forceLoad = false
    ) where T : class
    {
        T value = null;

        // forceLoad skips the read entirely, so the loader always runs and, if it succeeds, its
        // result overwrites the stored entry.
        if (!forceLoad)
        {
            try
            {
                value = await service.GetValueAsync<T>(key, discriminant);
            }
            catch (Exception ex)
            {
                App.Current.LogError(ex, $"[Cache] Error while loading data for {key} (discriminant: {discriminant}): {ex.Message}");

                // A failed cache read falls back to the loader, which replaces the entry.
                value = null;
            }
        }

        // A null from the store counts as a miss, so a value that reads back as null is reloaded
        // on every call.
        if (value is null)
        {
            App.Current.LogDebug($"[Cache] Value not found for {key}, loading new data... (discriminant: {discriminant})");

            try
            {
                value = await loadHandler();
            }
            catch (Exception ex)
            {
                App.Current.LogError(ex, $"[Cache] Error while loading data for {key} (discriminant: {discriminant}): {ex.Message}");

                // A loader failure returns null without writing anything, so any existing entry is
                // left as it was.
                return null;
            }

            // The loader's result is stored even when it is null; duration and save are passed
            // through unchanged.
            await service.SetValueAsync(key, value, discriminant: discriminant, duration: duration, save: save);

            App.Current.LogDebug($"[Cache] SetValue for {key} (discriminant: {discriminant})");
        }
        else
        {
            App.Current.LogDebug($"[Cache] Using cached value for {key} (discriminant: {discriminant})");
        }

        return value;
    }

    public static async Task<T> GetValueAsync<T>
    (
        this string key,
        Func<Task<T>> loadHandler,
        string discriminant = null,
        TimeSpan? duration = null,
        bool save = true,
        bool forceLoad = false
    ) where T : class
    {
        try
        {
            var service = GetCacheService();

            // Delegates to the overload above; this catch also covers a failed service resolution
            // and an exception from SetValueAsync, and returns null in both cases.
            return await service.GetValueAsync(key, loadHandler, discriminant, duration, save, forceLoad);
        }
        catch (Exception ex)
        {
            App.Current.LogError(ex, $"[Cache] Error while loading data for {key} (discriminant: {discriminant}): {ex.Message}");

            return null;
        }
    }

    public static async Task InvalidateAsync
    (
        this string key,
        string discriminant = null,
        bool save = true
    )
    {
        try
        {
            var service = GetCacheService();

            await service.RemoveItemAsync(key, discriminant, save);

            App.Current.LogDebug($"[Cache] Invalidate {key} (discriminant: {discriminant})");
        }
        catch (Exception ex)
        {
            App.Current.LogError(ex, $"[Cache] Error while invalidate data for {key} (discriminant: {discriminant}): {ex.Message}");
        }
    }

    public static async Task InvalidateAllAsync
    (
        bool save = true
    )
    {
        try
        {
            var service = GetCacheService();

            await service.ClearAsync(save);

            App.Current.LogDebug($"[Cache] InvalidateAll");
        }
        catch (Exception ex)
        {
            App.Current.LogError(ex, $"[Cache] Error while invalidate all data : {ex.Message}");
        }
    }
}
