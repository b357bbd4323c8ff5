// Stand-in for Google Play services and Material: Android.Gms.Maps (+ Model) as a map that records markers, camera moves
// and style and calls OnMapReady from the UI loop; Android.Gms.Common (services always available); Android.Gms.Tasks;
// Google.Android.Material.TextField.TextInputLayout; empty markers for Material.Tabs and Material.BottomSheet.
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Gms.Common
{
    public class ConnectionResult : Java.Lang.Object
    {
        public const int Success = 0, ServiceMissing = 1, ServiceVersionUpdateRequired = 2, ServiceDisabled = 3;
    }

    public class GoogleApiAvailability : Java.Lang.Object
    {
        public static GoogleApiAvailability Instance { get; } = new();
        /// <summary>
        /// Availability comes from a host flag rather than from checking the device, so only
        /// Success or ServiceMissing is ever returned.
        /// </summary>
        public int IsGooglePlayServicesAvailable(Context context) => Host.PlayServicesAvailable ? ConnectionResult.Success : ConnectionResult.ServiceMissing;
        public bool IsUserResolvableError(int errorCode) => errorCode is ConnectionResult.ServiceMissing or ConnectionResult.ServiceVersionUpdateRequired or ConnectionResult.ServiceDisabled;
        public string GetErrorString(int errorCode) => errorCode switch
        {
            ConnectionResult.Success => "SUCCESS",
            ConnectionResult.ServiceMissing => "SERVICE_MISSING",
            ConnectionResult.ServiceVersionUpdateRequired => "SERVICE_VERSION_UPDATE_REQUIRED",
            ConnectionResult.ServiceDisabled => "SERVICE_DISABLED",
            _ => "UNKNOWN_ERROR_CODE(" + errorCode + ")",
        };
    }
}

namespace Android.Gms.Tasks
{
    public interface IOnSuccessListener { void OnSuccess(Java.Lang.Object? result); }
    public interface IOnFailureListener { void OnFailure(Java.Lang.Exception e); }

    /// <summary>A pending result: listeners are called from the UI loop once it completes.</summary>
    public class Task : Java.Lang.Object
    {
        readonly List<IOnSuccessListener> _success = new();
        readonly List<IOnFailureListener> _failure = new();
        bool _complete;

        public bool IsComplete => _complete;
        public bool IsSuccessful => _complete && Exception == null;
        public Java.Lang.Object? Result { get; private set; }
        public Java.Lang.Exception? Exception { get; private set; }

        public Task AddOnSuccessListener(IOnSuccessListener listener) { lock (this) { _success.Add(listener); if (_complete) Dispatch(); } return this; }
        public Task AddOnFailureListener(IOnFailureListener listener) { lock (this) { _failure.Add(listener); if (_complete) Dispatch(); } return this; }

        internal void SetResult(Java.Lang.Object? result) { lock (this) { Result = result; _complete = true; Dispatch(); } }
        internal void SetException(Java.Lang.Exception e) { lock (this) { Exception = e; _complete = true; Dispatch(); } }

        void Dispatch()
        {
            var success = _success.ToList(); var failure = _failure.ToList();
            _success.Clear(); _failure.Clear();
            Looper.MainLooper.Post(() =>
            {
                if (Exception == null) foreach (var l in success) l.OnSuccess(Result);
                else foreach (var l in failure) l.OnFailure(Exception);
            });
        }
    }
}

namespace Android.Gms.Maps
{
    using Android.Gms.Maps.Model;

    public interface IOnMapReadyCallback { void OnMapReady(GoogleMap googleMap); }

    public class GoogleMapOptions : Java.Lang.Object
    {
        public Dictionary<string, object> Values { get; } = new();
        GoogleMapOptions Set(string name, object value) { Values[name] = value; return this; }
        public GoogleMapOptions InvokeAmbientEnabled(bool v) => Set("ambient", v);
        public GoogleMapOptions InvokeCompassEnabled(bool v) => Set("compass", v);
        public GoogleMapOptions InvokeLiteMode(bool v) => Set("liteMode", v);
        public GoogleMapOptions InvokeMapToolbarEnabled(bool v) => Set("mapToolbar", v);
        public GoogleMapOptions InvokeMapType(int v) => Set("mapType", v);
        public GoogleMapOptions InvokeMaxZoomPreference(float v) => Set("maxZoom", v);
        public GoogleMapOptions InvokeMinZoomPreference(float v) => Set("minZoom", v);
        public GoogleMapOptions InvokeRotateGesturesEnabled(bool v) => Set("rotateGestures", v);
        public GoogleMapOptions InvokeScrollGesturesEnabled(bool v) => Set("scrollGestures", v);
        public GoogleMapOptions InvokeScrollGesturesEnabledDuringRotateOrZoom(bool v) => Set("scrollDuringRotateOrZoom", v);
        public GoogleMapOptions InvokeTiltGesturesEnabled(bool v) => Set("tiltGestures", v);
        public GoogleMapOptions InvokeZoomControlsEnabled(bool v) => Set("zoomControls", v);
        public GoogleMapOptions InvokeZoomGesturesEnabled(bool v) => Set("zoomGestures", v);
    }

    /// <summary>A view that hands its GoogleMap to OnMapReady callbacks from the UI loop.</summary>
    public class MapView : FrameLayout
    {
        public MapView(Context context, IAttributeSet? attrs) : base(context, attrs) { Options = new GoogleMapOptions(); }
        public MapView(Context context, GoogleMapOptions options) : base(context) { Options = options; }

        public GoogleMapOptions Options { get; }
        public GoogleMap Map { get; } = new();

        public void GetMapAsync(IOnMapReadyCallback callback) => Looper.MainLooper.Post(() => callback.OnMapReady(Map));
        /// <summary>
        /// These lifecycle methods do nothing, and the map exists from construction on, so
        /// GetMapAsync works even if they are never called; the real MapView needs OnCreate and the
        /// other lifecycle calls forwarded before it shows a map.
        /// </summary>
        public void OnCreate(Bundle? savedInstanceState) { }
        public void OnResume() { }
        public void OnPause() { }
        public void OnDestroy() { }
        public void OnLowMemory() { }
    }

    public class CameraUpdate : Java.Lang.Object
    {
        internal CameraUpdate(string description, CameraPosition? position, LatLngBounds? bounds) { Description = description; Position = position; Bounds = bounds; }
        public string Description { get; }
        public CameraPosition? Position { get; }
        public LatLngBounds? Bounds { get; }
        public override string ToString() => Description;
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewCameraPosition(CameraPosition position) => new($"position {position}", position, null);
        /// <summary>
        /// Padding appears only in the description, and the camera is centred on the bounds at zoom
        /// 0, whereas the real factory picks the zoom that fits the bounds inside the view minus
        /// the padding.
        /// </summary>
        public static CameraUpdate NewLatLngBounds(LatLngBounds bounds, int padding) => new($"bounds {bounds} padding {padding}", new CameraPosition(bounds.Center, 0, 0, 0), bounds);
    }

    /// <summary>Records markers, camera and style; Host.ClickMarker raises MarkerClick.</summary>
    public class GoogleMap : Java.Lang.Object
    {
        public const int MapTypeNone = 0, MapTypeNormal = 1, MapTypeSatellite = 2, MapTypeTerrain = 3, MapTypeHybrid = 4;
        readonly List<Marker> _markers = new();
        int _nextMarker;

        public int MapType { get; set; } = MapTypeNormal;
        public IReadOnlyList<Marker> Markers => _markers;
        public CameraPosition CameraPosition { get; private set; } = new(new LatLng(0, 0), 2, 0, 0);
        public List<CameraUpdate> CameraUpdates { get; } = new();
        public MapStyleOptions? Style { get; private set; }

        public event EventHandler<MarkerClickEventArgs>? MarkerClick;

        public Marker AddMarker(MarkerOptions options)
        {
            var m = new Marker(this, "m" + _nextMarker++, options);
            _markers.Add(m);
            return m;
        }
        internal void RemoveMarker(Marker m) => _markers.Remove(m);
        public void Clear() => _markers.Clear();
        /// <summary>
        /// The update is applied at once, exactly as MoveCamera applies it, with no animation over
        /// time.
        /// </summary>
        public void AnimateCamera(CameraUpdate update) => MoveCamera(update);
        public void MoveCamera(CameraUpdate update)
        {
            CameraUpdates.Add(update);
            if (update.Position != null) CameraPosition = update.Position;
        }
        /// <summary>
        /// The JSON is stored without being parsed, and the method always returns true, whereas the
        /// real map returns false when the style cannot be parsed.
        /// </summary>
        public bool SetMapStyle(MapStyleOptions? style) { Style = style; return true; }

        /// <summary>A tap on a marker: MarkerClick handlers, as the map would call them.</summary>
        public bool ClickMarker(Marker marker)
        {
            var e = new MarkerClickEventArgs(true, marker);
            MarkerClick?.Invoke(this, e);
            return e.Handled;
        }

        public class MarkerClickEventArgs : EventArgs
        {
            public MarkerClickEventArgs(bool handled, Marker marker) { Handled = handled; Marker = marker; }
            public bool Handled { get; set; }
            public Marker Marker { get; }
        }
    }
}

namespace Android.Gms.Maps.Model
{
    public class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; }
        public double Longitude { get; }
        public override string ToString() => FormattableString.Invariant($"({Latitude:0.#####},{Longitude:0.#####})");
        public override bool Equals(object? obj) => obj is LatLng o && o.Latitude == Latitude && o.Longitude == Longitude;
        public override int GetHashCode() => HashCode.Combine(Latitude, Longitude);
    }

    public class LatLngBounds : Java.Lang.Object
    {
        public LatLngBounds(LatLng southwest, LatLng northeast) { Southwest = southwest; Northeast = northeast; }
        public LatLng Southwest { get; }
        public LatLng Northeast { get; }
        public LatLng Center => new((Southwest.Latitude + Northeast.Latitude) / 2, (Southwest.Longitude + Northeast.Longitude) / 2);
        public override string ToString() => $"{Southwest}-{Northeast}";

        public sealed class Builder : Java.Lang.Object
        {
            double _s = double.MaxValue, _n = double.MinValue, _w = double.MaxValue, _e = double.MinValue;
            public Builder Include(LatLng p)
            {
                _s = Math.Min(_s, p.Latitude); _n = Math.Max(_n, p.Latitude);
                // Longitudes are taken as a plain minimum and maximum, so points on either side of
                // the 180° meridian span the globe; the real builder chooses the shorter way
                // around. For example, longitudes 179 and -179 give west -179 and east 179 here.
                _w = Math.Min(_w, p.Longitude); _e = Math.Max(_e, p.Longitude);
                return this;
            }
            public LatLngBounds Build()
            {
                if (_s > _n) throw new Java.Lang.IllegalStateException("no included points");
                return new LatLngBounds(new LatLng(_s, _w), new LatLng(_n, _e));
            }
        }
    }

    public class CameraPosition : Java.Lang.Object
    {
        public CameraPosition(LatLng target, float zoom, float tilt, float bearing) { Target = target; Zoom = zoom; Tilt = tilt; Bearing = bearing; }
        public LatLng Target { get; }
        public float Zoom { get; }
        public float Tilt { get; }
        public float Bearing { get; }
        public override string ToString() => $"{Target} z{Zoom}";
    }

    public class BitmapDescriptor : Java.Lang.Object
    {
        internal BitmapDescriptor(string source) { Source = source; }
        public string Source { get; }
    }

    public static class BitmapDescriptorFactory
    {
        /// <summary>
        /// Only the bitmap's size is recorded, and no pixel data is kept.
        /// </summary>
        public static BitmapDescriptor FromBitmap(Bitmap image) => new($"bitmap {image.Width}x{image.Height}");
    }

    public class MarkerOptions : Java.Lang.Object
    {
        public LatLng? Position { get; private set; }
        public BitmapDescriptor? Icon { get; private set; }
        public float AnchorU { get; private set; } = 0.5f;
        public float AnchorV { get; private set; } = 1f;
        public float ZIndex { get; private set; }
        public MarkerOptions SetPosition(LatLng position) { Position = position; return this; }
        public MarkerOptions SetIcon(BitmapDescriptor? icon) { Icon = icon; return this; }
        public MarkerOptions Anchor(float u, float v) { AnchorU = u; AnchorV = v; return this; }
    }

    public class Marker : Java.Lang.Object
    {
        readonly Android.Gms.Maps.GoogleMap _map;
        internal Marker(Android.Gms.Maps.GoogleMap map, string id, MarkerOptions o)
        {
            _map = map; Id = id; Position = o.Position!; Icon = o.Icon; ZIndex = o.ZIndex;
        }
        public string Id { get; }
        public LatLng Position { get; set; }
        public BitmapDescriptor? Icon { get; private set; }
        public float ZIndex { get; set; }
        public void Remove() => _map.RemoveMarker(this);
        public override string ToString() => $"{Id} {Position}";
    }

    /// <summary>A JSON map style, as read from a raw resource.</summary>
    public class MapStyleOptions : Java.Lang.Object
    {
        public MapStyleOptions(string json) { Json = json; }
        public string Json { get; }
        public static MapStyleOptions LoadRawResourceStyle(Context context, int resourceId)
        {
            using var reader = new StreamReader(context.Resources.OpenRawResource(resourceId));
            return new MapStyleOptions(reader.ReadToEnd());
        }
    }
}

namespace Google.Android.Material.TextField
{
    public class TextInputLayout : LinearLayout
    {
        public TextInputLayout(Context context) : base(context) { }
        /// <summary>
        /// Only this constructor sets vertical orientation, so one built from a context alone keeps
        /// the LinearLayout default; the real TextInputLayout is always vertical.
        /// </summary>
        public TextInputLayout(Context context, IAttributeSet? attrs) : base(context, attrs) { Orientation = global::Android.Widget.Orientation.Vertical; }
        public TextInputLayout(Context context, IAttributeSet? attrs, int defStyleAttr) : this(context, attrs) { }

        string? _error;
        /// <summary>Setting an error turns ErrorEnabled on, as the real control does.</summary>
        public string? Error { get => _error; set { _error = value; if (!string.IsNullOrEmpty(value)) ErrorEnabled = true; } }
        public bool ErrorEnabled { get; set; }
    }
}

namespace Google.Android.Material.Tabs { public sealed class MaterialTabsMarker { } }
namespace Google.Android.Material.BottomSheet { public sealed class MaterialBottomSheetMarker { } }
