/*
 * Stores cache entries as JSON text in a single SQLite table, keyed by the cache key joined with
 * an optional discriminant and stamped with a UTC expiration time. The constructor opens the
 * database file under App.Current.DataFolder and creates the table, and every later method goes
 * through that one shared connection. Reads skip rows past their expiration and writes replace any
 * row with the same composite key. Expired rows are removed only when RemoveExpiredItemsAsync or
 * ClearAsync runs. Every public method logs and swallows its exceptions, and reads then return
 * default.
 */
using SQLite;
using TaskHelper = Brivilor.Core.Helpers.TaskHelper;

namespace Brivilor.Common.Services.Cache;
/// <summary>
/// Helper class to store and retreive local data.
/// </summary>
public class SQLiteCacheService : ICacheService
{
    private readonly SQLiteAsyncConnection _database;
    private const string DatabaseFilename = "cache.db3";
    /// <summary>
    /// FullMutex serializes use of the connection across threads, and SharedCache lets connections
    /// in the process share one page cache.
    /// </summary>
    private const SQLiteOpenFlags Flags =
        SQLiteOpenFlags.ReadWrite
        | SQLiteOpenFlags.Create // if not able to open we create it
        | SQLiteOpenFlags.FullMutex | SQLiteOpenFlags.SharedCache;

    /// <summary>
    /// Key is the primary key, so there is at most one row per composite key and
    /// InsertOrReplaceAsync overwrites it.
    /// </summary>
    [Table("CacheItem")]
    class CacheItem()
    {
        [Column("key"), PrimaryKey]
        public string Key { get; set; }

        [Column("value")]
        public string Value { get; set; }

        [Column("expiration")]
        public DateTime Expiration { get; set; }
    }

    private JsonSerializerSettings _jsonSettings;
    /// <summary>
    /// Built once on first access and shared by reads and writes; PreserveReferencesHandling.All
    /// writes $id/$ref metadata that the reader resolves back into shared or cyclic references.
    /// </summary>
    public JsonSerializerSettings JsonSettings
    {
        get
        {
            _jsonSettings ??= new JsonSerializerSettings()
            {
                Formatting = Formatting.None,
                PreserveReferencesHandling = PreserveReferencesHandling.All,
                MissingMemberHandling = MissingMemberHandling.Ignore,
                ReferenceLoopHandling = ReferenceLoopHandling.Serialize,
                NullValueHandling = NullValueHandling.Include,

                Converters = { new ArrayReferencePreservngConverter() }
            };

            return _jsonSettings;
        }
    }

    public SQLiteCacheService()
    {
        try
        {
            try
            {
                // Initializes the SQLitePCL native provider, which has to happen before the
                // connection is created.
                SQLitePCL.Batteries.Init();

                var localFolder = App.Current.DataFolder;
                var dbPath = Path.Combine(localFolder, DatabaseFilename);

                App.Current.LogDebug("[SQLiteCache] Database path is " + dbPath);

                // The third argument makes sqlite-net store DateTime values as ticks, so the
                // Expiration filters compare numbers.
                _database = new SQLiteAsyncConnection(dbPath, Flags, true);

                App.Current.LogDebug("[SQLiteCache] Creating table if not exists");

                // CreateTableAsync creates the CacheItem table only when it is missing.
                TaskHelper.RunSync(async () =>
                {
                    return await _database.CreateTableAsync<CacheItem>();
                });
            }
            catch (Exception ex)
            {
                // After a failure here _database can stay null; each later method then throws
                // inside its own try and logs, returning default or doing nothing.
                App.Current.LogError(ex, "[SQLiteCache] Error while initializing database file: " + ex.Message);
            }
        }
        catch (Exception ex)
        {
            App.Current.LogError(ex, "[SQLiteCache] Error while initialise bdd file : " + ex.Message);
        }
    }

    public async Task<T> GetValueAsync<T>(string key, string discriminant = null)
    {
        try
        {
            var compositeKey = GenerateCompositeKey(key, discriminant);

            // The expiration filter runs in SQL, and an expired row is treated as a miss but stays
            // in the table. Example: an entry written with a 30-minute duration is still returned
            // exactly 30 minutes later, because the test is >=.
            var serializedItem = await _database.Table<CacheItem>()
                                                .FirstOrDefaultAsync(ci => ci.Key == compositeKey && ci.Expiration >= DateTime.UtcNow);

            // A row with a null or empty Value, which is what a null value is written as, reads
            // back as a miss.
            if (serializedItem is null || string.IsNullOrEmpty(serializedItem.Value))
            {
                return default;
            }

            return JsonConvert.DeserializeObject<T>(serializedItem.Value, JsonSettings);
        }
        catch (Exception ex)
        {
            App.Current.LogError(ex, $"[SQLiteCache] Error while loading data for {key} (discriminant: {discriminant}) : {ex.Message}");

            return default;
        }
    }

    public async Task SetValueAsync<T>(string key, T value, string discriminant = null, TimeSpan? duration = null, bool save = true) where T : class
    {
        try
        {
            var compositeKey = GenerateCompositeKey(key, discriminant);
            // A null value is stored as a null Value column rather than as the JSON text "null".
            var data = value is not null ? JsonConvert.SerializeObject(value, JsonSettings) : null;

            // Expiration defaults to 24 hours from now in UTC, which matches the UTC clock used by
            // the read and purge filters.
            var cacheItem = new CacheItem
            {
                Key = compositeKey,
                Value = data,
                Expiration = DateTime.UtcNow + (duration ?? TimeSpan.FromHours(24))
            };

            await _database.InsertOrReplaceAsync(cacheItem);
        }
        catch (Exception ex)
        {
            App.Current.LogError(ex, $"[SQLiteCache] Error while saving data for {key} (discriminant: {discriminant}) : {ex.Message}");
        }
    }

    public async Task RemoveItemAsync(string key, string discriminant = null, bool save = true)
    {
        try
        {
            var compositeKey = GenerateCompositeKey(key, discriminant);

            // Deletes only the exact composite key, so entries stored under the same key with
            // other discriminants remain.
            await _database.Table<CacheItem>()
                           .DeleteAsync(ci => ci.Key == compositeKey);
        }
        catch (Exception ex)
        {
            App.Current.LogError(ex, $"[SQLiteCache] Error while removing data for {key} (discriminant: {discriminant}) : {ex.Message}");
        }
    }

    public async Task RemoveExpiredItemsAsync(bool save = true)
    {
        try
        {
            // Uses a strict <, so a row that expires exactly now is kept, matching the read side,
            // which still returns it.
            await _database.Table<CacheItem>()
                           .DeleteAsync(ci => ci.Expiration < DateTime.UtcNow);
        }
        catch (Exception ex)
        {
            App.Current.LogError(ex, "[SQLiteCache] Error while removing expired data : " + ex.Message);
        }
    }

    public async Task ClearAsync(bool save = true)
    {
        try
        {
            // Empties the table but keeps it, so later writes need no re-creation.
            await _database.DeleteAllAsync<CacheItem>();
        }
        catch (Exception ex)
        {
            App.Current.LogError(ex, "[SQLiteCache] Error while clearing data : " + ex.Message);
        }
    }

    private string GenerateCompositeKey(string key, string discriminant)
    {
        // Example: key "profile" with discriminant "42" gives "profile_42". A null discriminant
        // leaves "profile", while an empty one gives "profile_".
        return discriminant != null ? $"{key}_{discriminant}" : key;
    }
}
