/*
 * Async cache contract keyed by a key plus an optional discriminant. Writes take an optional
 * lifetime and require a reference type. Each mutating call takes a save flag that defaults to
 * true.
 */
using System;
using System.Threading.Tasks;

namespace Brivilor.Common.Services.Cache
{
    public interface ICacheService
    {
        Task<T> GetValueAsync<T>(string key, string discriminant = null);
        Task SetValueAsync<T>(string key, T value, string discriminant = null, TimeSpan? duration = default, bool save = true) where T : class;
        Task RemoveItemAsync(string key, string discriminant = null, bool save = true);
        Task RemoveExpiredItemsAsync(bool save = true);

        Task ClearAsync(bool save = true);
    }
}
