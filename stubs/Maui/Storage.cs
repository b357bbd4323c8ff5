// Stand-in for Microsoft.Maui.Storage (FileSystem, Preferences, FileResult): a data folder on disk, preferences kept in a JSON file in it.
using System.Text.Json;

namespace Microsoft.Maui.Storage;

public interface IFileSystem
{
    string AppDataDirectory { get; }
    string CacheDirectory { get; }
}

public static class FileSystem
{
    static string? _appDataDirectory;

    public static IFileSystem Current { get; } = new FileSystemImplementation();

    /// <summary>
    /// Hook for the device: the app's data folder; null goes back to $APP_DATA_DIR, else a folder
    /// under the system temp folder.
    /// </summary>
    internal static void SetAppDataDirectory(string? path) => _appDataDirectory = path;

    sealed class FileSystemImplementation : IFileSystem
    {
        public string AppDataDirectory => Directory.CreateDirectory(_appDataDirectory
            ?? NullIfEmpty(System.Environment.GetEnvironmentVariable("APP_DATA_DIR"))
            ?? Path.Combine(Path.GetTempPath(), "brivilor-app-data")).FullName;

        static string? NullIfEmpty(string? value) => string.IsNullOrEmpty(value) ? null : value;

        public string CacheDirectory => Directory.CreateDirectory(Path.Combine(AppDataDirectory, "cache")).FullName;
    }
}

/// <summary>
/// Values of type string, int, bool, double and long, kept in preferences.json in the app data
/// folder. Setting a null string removes the key.
/// </summary>
public static class Preferences
{
    static readonly object _lock = new();

    static string FilePath => Path.Combine(FileSystem.Current.AppDataDirectory, "preferences.json");

    public static string Get(string key, string defaultValue) => Read(key, defaultValue, e => e.GetString());
    public static int Get(string key, int defaultValue) => Read(key, defaultValue, e => e.GetInt32());
    public static bool Get(string key, bool defaultValue) => Read(key, defaultValue, e => e.GetBoolean());
    public static double Get(string key, double defaultValue) => Read(key, defaultValue, e => e.GetDouble());
    public static long Get(string key, long defaultValue) => Read(key, defaultValue, e => e.GetInt64());

    public static void Set(string key, string value) => Write(key, value);
    public static void Set(string key, int value) => Write(key, value);
    public static void Set(string key, bool value) => Write(key, value);
    public static void Set(string key, double value) => Write(key, value);
    public static void Set(string key, long value) => Write(key, value);

    public static bool ContainsKey(string key)
    {
        lock (_lock) return Load().ContainsKey(key);
    }

    public static void Remove(string key) => Write(key, null);

    public static void Clear()
    {
        lock (_lock) Save(new Dictionary<string, JsonElement>());
    }

    static T Read<T>(string key, T defaultValue, Func<JsonElement, T> convert)
    {
        lock (_lock)
        {
            if (!Load().TryGetValue(key, out var element)) return defaultValue;
            // A value stored under another type reads as the default, as a missing one does.
            try { return convert(element); }
            catch (InvalidOperationException) { return defaultValue; }
            catch (FormatException) { return defaultValue; }
        }
    }

    static void Write(string key, object? value)
    {
        lock (_lock)
        {
            var values = Load();
            if (value == null) values.Remove(key);
            else values[key] = JsonSerializer.SerializeToElement(value);
            Save(values);
        }
    }

    static Dictionary<string, JsonElement> Load() => File.Exists(FilePath)
        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) ?? new()
        : new();

    static void Save(Dictionary<string, JsonElement> values) => File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
}

/// <summary>A file on the device, as the media picker hands it back.</summary>
public class FileResult
{
    public FileResult(string fullPath)
    {
        FullPath = fullPath;
        FileName = Path.GetFileName(fullPath);
    }

    public string FullPath { get; }

    public string FileName { get; }

    public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
}
