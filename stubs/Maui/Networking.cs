// Stand-in for Microsoft.Maui.Networking.Connectivity: online until the device switches it off.
using Microsoft.Maui.ApplicationModel;

namespace Microsoft.Maui.Networking;

public enum NetworkAccess
{
    Unknown = 0,
    None = 1,
    Local = 2,
    ConstrainedInternet = 3,
    Internet = 4
}

public class ConnectivityChangedEventArgs : EventArgs
{
    public ConnectivityChangedEventArgs(NetworkAccess access) => NetworkAccess = access;

    public NetworkAccess NetworkAccess { get; }
}

public static class Connectivity
{
    static NetworkAccess _networkAccess = NetworkAccess.Internet;

    public static NetworkAccess NetworkAccess => _networkAccess;

    public static event EventHandler<ConnectivityChangedEventArgs>? ConnectivityChanged;

    /// <summary>
    /// Hook for the device: goes offline (None) or online (Internet). A change raises
    /// ConnectivityChanged on the main thread.
    /// </summary>
    internal static void SetNetworkAccess(NetworkAccess access)
    {
        if (_networkAccess == access) return;
        _networkAccess = access;
        MainThread.BeginInvokeOnMainThread(() => ConnectivityChanged?.Invoke(null, new ConnectivityChangedEventArgs(access)));
    }
}
