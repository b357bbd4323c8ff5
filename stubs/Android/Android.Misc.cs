// Stand-in for the smaller Android namespaces 007 uses: Android.Net.Uri, Android.Media (ringtones), Android.Locations,
// Android.Database.DataSetObserver, Android.Manifest, Android.Resource (framework ids), and empty markers for the
// namespaces it imports without using (Android.Opengl, Android.Provider, Android.Hardware.Display, Android.Net.Http).
namespace Android.Net
{
    /// <summary>A parsed URI (scheme, host, path, query parameters).</summary>
    public class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        readonly string _text;
        readonly System.Uri? _uri;

        Uri(string text)
        {
            _text = text;
            // Only absolute text parses here, so a relative "a/b" has a null Path in this stub,
            // while Android's Uri gives "a/b".
            System.Uri.TryCreate(text, UriKind.Absolute, out _uri);
        }

        public static Uri Parse(string uriString) => new(uriString);
        public static Uri FromFile(Java.IO.File file) => new(new System.Uri(file.AbsolutePath).AbsoluteUri);
        public static string Encode(string s) => System.Uri.EscapeDataString(s);

        public string? Scheme => _uri?.Scheme ?? (_text.Contains(':') ? _text.Substring(0, _text.IndexOf(':')) : null);
        public string? Host => _uri != null && !string.IsNullOrEmpty(_uri.Host) ? _uri.Host : null;
        public string? Path => _uri == null ? null : _uri.IsFile ? _uri.LocalPath : System.Uri.UnescapeDataString(_uri.AbsolutePath);
        public string? Query => _uri == null || _uri.Query.Length == 0 ? null : System.Uri.UnescapeDataString(_uri.Query.Substring(1));
        public string? EncodedQuery => _uri == null || _uri.Query.Length == 0 ? null : _uri.Query.Substring(1);

        /// <summary>The first value of a query parameter, case-sensitive as on Android.</summary>
        public string? GetQueryParameter(string key) => QueryParameters(key).FirstOrDefault();

        IEnumerable<string> QueryParameters(string key)
        {
            foreach (var pair in (EncodedQuery ?? "").Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                var eq = pair.IndexOf('=');
                var name = System.Uri.UnescapeDataString(eq < 0 ? pair : pair.Substring(0, eq));
                if (name == key) yield return eq < 0 ? "" : System.Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
            }
        }

        public override string ToString() => _text;
        public override bool Equals(object? obj) => obj is Uri u && u._text == _text;
        public override int GetHashCode() => _text.GetHashCode();
    }
}

namespace Android.Net.Http { public sealed class AndroidNetHttpMarker { } }

namespace Android.Media
{
    public enum RingtoneType { Ringtone = 1, Notification = 2, Alarm = 4, All = 7 }

    public class RingtoneManager : Java.Lang.Object
    {
        /// <summary>
        /// The address is built from the enum name, so Ringtone gives .../ringtone_sound, while
        /// Android's default ringtone URI ends in /ringtone.
        /// </summary>
        public static Android.Net.Uri GetDefaultUri(RingtoneType type) => Android.Net.Uri.Parse("content://settings/system/" + type.ToString().ToLowerInvariant() + "_sound");
    }
}

namespace Android.Locations
{
    public class Location : Java.Lang.Object
    {
        public Location(string provider) { Provider = provider; }
        public string Provider { get; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}

namespace Android.Database
{
    public abstract class DataSetObserver : Java.Lang.Object
    {
        public virtual void OnChanged() { }
        public virtual void OnInvalidated() { }
    }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
        }
    }

    /// <summary>Framework resource ids.</summary>
    public static class Resource
    {
        public static class Id
        {
            public const int Content = 16908290;
        }
    }
}

namespace Android.Opengl { public sealed class AndroidOpenglMarker { } }
namespace Android.Provider { public sealed class AndroidProviderMarker { } }
namespace Android.Hardware.Display { public sealed class AndroidHardwareDisplayMarker { } }
