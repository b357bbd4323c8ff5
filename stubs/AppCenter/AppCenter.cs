// Stand-in for Microsoft.AppCenter.AppCenter (SDK not served): Start records the secret and services, nothing is sent.
using System.Diagnostics;

namespace Microsoft.AppCenter;

public static class AppCenter
{
    internal static string? AppSecret { get; private set; }
    internal static readonly List<Type> Services = new();

    public static void Start(string appSecret, params Type[] services)
    {
        AppSecret = appSecret;
        lock (Services) Services.AddRange(services);
        Trace.WriteLine($"[AppCenter] Start: {string.Join(", ", services.Select(s => s.Name))}");
    }

    internal static bool IsStarted(Type service)
    {
        lock (Services) return Services.Contains(service);
    }
}
