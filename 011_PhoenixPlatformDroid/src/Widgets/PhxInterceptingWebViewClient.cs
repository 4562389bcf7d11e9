using System;
using Android.Webkit;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// A web view client that keeps the web view from following links of one scheme (e.g.
    /// "switch://") and raises UrlRequest with the link instead, so the app can act on it; other
    /// links load as usual.
    /// </summary>
    public class PhxInterceptingWebViewClient : WebViewClient
    {
        private readonly string _scheme;

        public PhxInterceptingWebViewClient(string scheme)
        {
            _scheme = scheme;
        }

        public event Action<string> UrlRequest;

        public override bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            if (url == null || string.IsNullOrEmpty(_scheme) || !url.StartsWith(_scheme, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            UrlRequest?.Invoke(url);
            return true;
        }
    }
}
