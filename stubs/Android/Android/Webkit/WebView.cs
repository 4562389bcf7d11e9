// Stand-in for Xamarin.Android's Android.Webkit web view: a WebView keeps its settings and the page
// it shows; loading an address asks its WebViewClient first, which may take the address itself
// (nothing is fetched or drawn).
using System;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Webkit
{
    public enum MixedContentHandling
    {
        AlwaysAllow = 0,
        NeverAllow = 1,
        CompatibilityMode = 2,
    }

    public partial class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }

        public bool SaveFormData { get; set; } = true;

        public bool DomStorageEnabled { get; set; }

        public bool AppCacheEnabled { get; private set; }

        public MixedContentHandling MixedContentMode { get; set; } = MixedContentHandling.NeverAllow;

        public void SetAppCacheEnabled(bool flag) => AppCacheEnabled = flag;
    }

    public partial class WebViewClient : Java.Lang.Object
    {
        /// <summary>
        /// True when the client takes the address itself, so the web view does not load it.
        /// </summary>
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;

        public virtual void OnPageStarted(WebView view, string url, Android.Graphics.Bitmap favicon)
        {
        }

        public virtual void OnPageFinished(WebView view, string url)
        {
        }
    }

    public partial class WebView : ViewGroup
    {
        WebViewClient _client = new WebViewClient();

        public WebView(Context context) : base(context)
        {
        }

        /// <summary>A web view takes the focus, as Android's does (for its page's keys).</summary>
        public WebView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Focusable = attrs?.GetAttributeBooleanValue(Resources.AndroidNamespace, "focusable", true) ?? true;
            FocusableInTouchMode = true;
        }

        protected WebView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public WebSettings Settings { get; } = new WebSettings();

        /// <summary>
        /// The address of the page shown (null before the first load).
        /// </summary>
        public string Url { get; private set; }

        public void SetWebViewClient(WebViewClient client) => _client = client ?? new WebViewClient();

        /// <summary>
        /// Shows the page at the address.
        /// </summary>
        public void LoadUrl(string url)
        {
            Url = url;
            _client.OnPageStarted(this, url, null);
            _client.OnPageFinished(this, url);
        }

        /// <summary>
        /// A link that the user follows on the page (the host's part): the client may take the
        /// address; otherwise the page at it is shown.
        /// </summary>
        public void FollowLink(string url)
        {
            if (!_client.ShouldOverrideUrlLoading(this, url))
            {
                LoadUrl(url);
            }
        }

        public override string ToString() => base.ToString() + " " + Url;
    }
}
