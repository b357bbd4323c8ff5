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
            System.Uri.TryCreate(text, UriKind.Absolute, out _uri);
        }

        public static Uri Parse(string uriString) => new(uriString);
        public static Uri FromFile(Java.IO.File file) => new(new System.Uri(file.AbsolutePath).AbsoluteUri);
        public static string Encode(string s) => System.Uri.EscapeDataString(s);
        public static string Decode(string s) => System.Uri.UnescapeDataString(s);
        public static Uri Empty { get; } = new("");

        public string? Scheme => _uri?.Scheme ?? (_text.Contains(':') ? _text.Substring(0, _text.IndexOf(':')) : null);
        public string? Host => _uri != null && !string.IsNullOrEmpty(_uri.Host) ? _uri.Host : null;
        public int Port => _uri?.IsDefaultPort == false ? _uri.Port : -1;
        public string? Path => _uri == null ? null : _uri.IsFile ? _uri.LocalPath : System.Uri.UnescapeDataString(_uri.AbsolutePath);
        public string? Query => _uri == null || _uri.Query.Length == 0 ? null : System.Uri.UnescapeDataString(_uri.Query.Substring(1));
        public string? EncodedQuery => _uri == null || _uri.Query.Length == 0 ? null : _uri.Query.Substring(1);
        public string? Fragment => _uri == null || _uri.Fragment.Length == 0 ? null : _uri.Fragment.Substring(1);
        public string? LastPathSegment => PathSegments.LastOrDefault();
        public IList<string> PathSegments => (Path ?? "").Split('/', StringSplitOptions.RemoveEmptyEntries);
        public string? SchemeSpecificPart => Scheme == null ? _text : _text.Substring(Scheme.Length + 1);

        /// <summary>The first value of a query parameter, case-sensitive as on Android.</summary>
        public string? GetQueryParameter(string key) => QueryParameters(key).FirstOrDefault();
        public IList<string> GetQueryParameters(string key) => QueryParameters(key).ToList();
        public ICollection<string> QueryParameterNames => (EncodedQuery ?? "").Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => System.Uri.UnescapeDataString(p.Split('=')[0])).Distinct().ToList();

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
        public double Altitude { get; set; }
        public float Accuracy { get; set; }
        public long Time { get; set; }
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
            public const string Camera = "android.permission.CAMERA";
            public const string Internet = "android.permission.INTERNET";
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
            public const string PostNotifications = "android.permission.POST_NOTIFICATIONS";
        }
    }

    /// <summary>Framework resource ids.</summary>
    public static class Resource
    {
        public static class Id
        {
            public const int Content = 16908290;
            public const int Home = 16908332;
        }
        public static class Attribute
        {
            public const int StateSelected = 16842913;
            public const int StatePressed = 16842919;
            public const int StateEnabled = 16842910;
        }
        public static class Color
        {
            public const int Transparent = 17170445;
            public const int White = 17170443;
            public const int Black = 17170444;
        }
    }
}

namespace Android.Opengl { public sealed class AndroidOpenglMarker { } }
namespace Android.Provider { public sealed class AndroidProviderMarker { } }
namespace Android.Hardware.Display { public sealed class AndroidHardwareDisplayMarker { } }
