/*
 * Reports a page's body scroll height. When a page finishes loading, it runs a script in the same
 * WebView and gets the result back through its own value callback. It parses that result to an int
 * and passes it to the action given to the constructor.
 */
using System;
using Android.Webkit;
using Java.Lang;

namespace Brivilor.Droid.Adapters
{
    public class CustomWebViewClient : WebViewClient, IValueCallback
    {
        private Action<int> _onLoaded;
        private WebView _view;

        public CustomWebViewClient(Action<int> onLoaded)
        {
            _onLoaded = onLoaded;
        }

        public override void OnPageFinished(WebView view, string url)
        {
            base.OnPageFinished(view, url);

            _view = view;
            view.EvaluateJavascript("(function() { return document.body.scrollHeight; })();", this);
        }

        public void OnReceiveValue(Java.Lang.Object value)
        {
            int webHeight = 0;
            // A null or non-numeric result leaves webHeight at 0, and the action still fires with
            // that 0.
            int.TryParse((value?.ToString()) ?? string.Empty, out webHeight);
            _onLoaded?.Invoke(webHeight);
        }
    }
}
