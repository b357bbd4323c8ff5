// Stand-in for Microsoft.AppCenter.Analytics.Analytics (SDK not served): events are logged and kept in memory, nothing is sent.
using System.Diagnostics;

namespace Microsoft.AppCenter.Analytics;

public static class Analytics
{
    internal static readonly List<(string Name, IDictionary<string, string>? Properties)> Events = new();

    /// <summary>Enabled once AppCenter.Start has named Analytics.</summary>
    public static Task<bool> IsEnabledAsync() => Task.FromResult(AppCenter.IsStarted(typeof(Analytics)));

    public static void TrackEvent(string name, IDictionary<string, string>? properties = null)
    {
        lock (Events) Events.Add((name, properties));
        Trace.WriteLine($"[AppCenter.Analytics] {name}");
    }
}
