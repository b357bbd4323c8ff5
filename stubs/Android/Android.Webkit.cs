// Stand-in for Android.Webkit: a WebView that keeps the HTML or URL it is given and tells its WebViewClient the page
// finished (from the UI loop); JavaScript is not run, EvaluateJavascript answers "null".
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Webkit
{
    public interface IValueCallback { void OnReceiveValue(Java.Lang.Object? value); }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
        public string? DefaultTextEncodingName { get; set; }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual void OnPageFinished(WebView view, string url) { }
    }

    public class WebView : ViewGroup
    {
        WebViewClient? _client;

        public WebView(Context context) : base(context) { }
        public WebView(Context context, IAttributeSet? attrs) : base(context, attrs) { }
        public WebView(Context context, IAttributeSet? attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public WebSettings Settings { get; } = new();
        public string? Url { get; private set; }
        /// <summary>The HTML last loaded (LoadData/LoadDataWithBaseURL).</summary>
        public string? Html { get; private set; }
        public List<string> EvaluatedScripts { get; } = new();

        public void SetWebViewClient(WebViewClient client) => _client = client;

        public void LoadDataWithBaseURL(string? baseUrl, string data, string? mimeType, string? encoding, string? historyUrl)
        {
            Html = data;
            Url = baseUrl ?? "about:blank";
            Loaded(Url);
        }

        void Loaded(string url)
        {
            Looper.MainLooper.Post(() =>
            {
                _client?.OnPageFinished(this, url);
            });
        }

        /// <summary>No script engine: the callback gets "null", as for a script with no result.</summary>
        public void EvaluateJavascript(string script, IValueCallback? resultCallback)
        {
            EvaluatedScripts.Add(script);
            Looper.MainLooper.Post(() => resultCallback?.OnReceiveValue(new Java.Lang.String("null")));
        }
    }
}
