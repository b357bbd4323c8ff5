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
        public bool DomStorageEnabled { get; set; }
        public bool LoadWithOverviewMode { get; set; }
        public bool UseWideViewPort { get; set; }
        public bool BuiltInZoomControls { get; set; }
        public bool DisplayZoomControls { get; set; }
        public int DefaultFontSize { get; set; } = 16;
        public void SetSupportZoom(bool support) { }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual void OnPageStarted(WebView view, string url, Android.Graphics.Bitmap? favicon) { }
        public virtual void OnPageFinished(WebView view, string url) { }
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
    }

    public class WebChromeClient : Java.Lang.Object { }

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
        public void SetWebChromeClient(WebChromeClient client) { }

        public void LoadUrl(string url) { Url = url; Html = null; Loaded(url); }
        public void LoadData(string data, string? mimeType, string? encoding) { Html = data; Url = "about:blank"; Loaded(Url); }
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
                _client?.OnPageStarted(this, url, null);
                _client?.OnPageFinished(this, url);
            });
        }

        /// <summary>No script engine: the callback gets "null", as for a script with no result.</summary>
        public void EvaluateJavascript(string script, IValueCallback? resultCallback)
        {
            EvaluatedScripts.Add(script);
            Looper.MainLooper.Post(() => resultCallback?.OnReceiveValue(new Java.Lang.String("null")));
        }

        public void Reload() { if (Html != null) LoadDataWithBaseURL(Url, Html, null, null, null); else if (Url != null) LoadUrl(Url); }
        public bool CanGoBack() => false;
        public void GoBack() { }
        public void StopLoading() { }
        public void OnPause() { }
        public void OnResume() { }
        public void Destroy() { }
    }
}
