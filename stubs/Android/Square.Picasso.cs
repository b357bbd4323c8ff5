// Stand-in for Square.Picasso: image requests are recorded (Host.ImageRequests) and loaded off the UI thread through the
// app's RequestHandlers; the bitmap is set on the ImageView and the success/error callbacks run on the UI loop.
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Widget;

namespace Square.Picasso
{
    public class Picasso : Java.Lang.Object
    {
        readonly List<RequestHandler> _handlers;
        readonly IListener? _listener;

        Picasso(Context context, List<RequestHandler> handlers, IListener? listener) { Context = context; _handlers = handlers; _listener = listener; }

        public Context Context { get; }

        /// <summary>
        /// An empty string gives a null Uri here, so Into reports an error through onError and the
        /// listener; Picasso throws IllegalArgumentException for an empty path and, for a null one,
        /// sets the placeholder without calling back.
        /// </summary>
        public RequestCreator Load(string? path) => new(this, string.IsNullOrEmpty(path) ? null : Android.Net.Uri.Parse(path));

        /// <summary>Runs the first handler that claims the request, off the UI thread; the outcome comes back on the UI loop.</summary>
        internal void Fetch(Request request, ImageView? target, Action? onSuccess, Action<Java.Lang.Exception>? onError)
        {
            lock (Host.ImageRequests) Host.ImageRequests.Add(request.Uri?.ToString() ?? "(null)");
            var token = new Java.Lang.Object();
            target?.SetTag(RequestCreator.TagKey, token);
            System.Threading.Tasks.Task.Run(() =>
            {
                Bitmap? bitmap = null;
                Java.Lang.Exception? error = null;
                try
                {
                    // Only handlers added through the Builder are tried and no memory cache is
                    // checked, unlike Picasso, which looks in its memory cache first and has
                    // built-in handlers for files, content, resources and the network.
                    var handler = request.Uri == null ? null : _handlers.FirstOrDefault(h => h.CanHandleRequest(request));
                    if (handler == null) error = new Java.Lang.Exception("Unrecognized type of request: " + request.Uri);
                    else
                    {
                        bitmap = handler.Load(request, request.NetworkPolicy)?.Bitmap;
                        if (bitmap == null) error = new Java.Lang.Exception("Failed to decode stream.");
                    }
                }
                catch (Java.Lang.Exception e) { error = e; }
                catch (System.Exception e) { error = new Java.Lang.Exception(e.Message, e); }

                Looper.MainLooper.Post(() =>
                {
                    if (target != null && target.GetTag(RequestCreator.TagKey) != token) return;
                    if (error == null)
                    {
                        target?.SetImageBitmap(bitmap);
                        onSuccess?.Invoke();
                    }
                    else
                    {
                        _listener?.OnImageLoadFailed(this, request.Uri!, error);
                        onError?.Invoke(error);
                    }
                });
            });
        }

        public interface IListener
        {
            void OnImageLoadFailed(Picasso picasso, Android.Net.Uri uri, Java.Lang.Exception exception);
        }

        public sealed class LoadedFrom : Java.Lang.Object
        {
            readonly string _name;
            LoadedFrom(string name) { _name = name; }
            public static LoadedFrom Memory { get; } = new("MEMORY");
            public static LoadedFrom Disk { get; } = new("DISK");
            public static LoadedFrom Network { get; } = new("NETWORK");
            public override string ToString() => _name;
        }

        public class Builder : Java.Lang.Object
        {
            readonly Context _context;
            readonly List<RequestHandler> _handlers = new();
            IListener? _listener;
            public Builder(Context context) { _context = context; }
            public Builder AddRequestHandler(RequestHandler handler) { _handlers.Add(handler); return this; }
            public Builder Listener(IListener listener) { _listener = listener; return this; }
            public Picasso Build() => new(_context, _handlers, _listener);
        }
    }

    public class Request : Java.Lang.Object
    {
        internal Request(Android.Net.Uri? uri, int networkPolicy) { Uri = uri; NetworkPolicy = networkPolicy; }
        public Android.Net.Uri? Uri { get; }
        internal int NetworkPolicy { get; }
    }

    public class RequestCreator : Java.Lang.Object
    {
        internal const int TagKey = 0x7f7fff01;
        readonly Picasso _picasso;
        readonly Android.Net.Uri? _uri;

        internal RequestCreator(Picasso picasso, Android.Net.Uri? uri) { _picasso = picasso; _uri = uri; }

        public bool Faded { get; private set; } = true;
        public bool HasPlaceholder { get; private set; } = true;
        /// <summary>
        /// The flags are only recorded and the bitmap is set without fading or placeholder, unlike
        /// Picasso, which fades in by default.
        /// </summary>
        public RequestCreator NoFade() { Faded = false; return this; }
        public RequestCreator NoPlaceholder() { HasPlaceholder = false; return this; }

        public void Into(ImageView target) => Into(target, null, null);
        public void Into(ImageView target, Action? onSuccess, Action<Java.Lang.Exception>? onError = null) =>
            _picasso.Fetch(new Request(_uri, 0), target, onSuccess, onError);
    }

    public abstract class RequestHandler : Java.Lang.Object
    {
        public abstract bool CanHandleRequest(Request data);
        public abstract Result? Load(Request request, int networkPolicy);

        public class Result : Java.Lang.Object
        {
            public Result(Bitmap? bitmap, Picasso.LoadedFrom loadedFrom) { Bitmap = bitmap; LoadedFrom = loadedFrom; }
            public Bitmap? Bitmap { get; }
            public Picasso.LoadedFrom LoadedFrom { get; }
        }
    }

    public sealed class NetworkPolicy : Java.Lang.Object
    {
        NetworkPolicy(int index) { Index = index; }
        internal int Index { get; }
        public static NetworkPolicy NoCache { get; } = new(1);
        public static NetworkPolicy NoStore { get; } = new(2);
        public static bool ShouldReadFromDiskCache(int networkPolicy) => (networkPolicy & NoCache.Index) == 0;
        public static bool ShouldWriteToDiskCache(int networkPolicy) => (networkPolicy & NoStore.Index) == 0;
    }
}
