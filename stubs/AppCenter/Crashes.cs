// Stand-in for Microsoft.AppCenter.Crashes.Crashes (SDK not served): errors are logged and kept in memory, nothing is sent.
using System.Diagnostics;

namespace Microsoft.AppCenter.Crashes;

public static class Crashes
{
    internal static readonly List<(Exception? Error, IDictionary<string, string>? Properties)> Errors = new();

    /// <summary>Enabled once AppCenter.Start has named Crashes.</summary>
    public static Task<bool> IsEnabledAsync() => Task.FromResult(AppCenter.IsStarted(typeof(Crashes)));

    public static void TrackError(Exception? exception, IDictionary<string, string>? properties = null)
    {
        lock (Errors) Errors.Add((exception, properties));
        Trace.WriteLine($"[AppCenter.Crashes] {exception?.GetType().Name}: {exception?.Message}");
    }
}
