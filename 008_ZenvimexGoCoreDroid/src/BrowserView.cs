/*
 * Hosts a web view that loads whatever URL the view model holds. Each request URL that the
 * intercepting client reports is passed back to the view model's process command. On each resume
 * the current URL loads, and a property listener reloads the page whenever the URL changes. Back
 * runs the close command.
 */
using System;
using Android.App;
using Android.Views;
using Android.Webkit;
using Phoenix.Core;
using Phoenix.Platform.Droid;
using MvvmCross.Core.ViewModels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Binding;
using Android.OS;
using System.Linq.Expressions;
using Zenvimex.Core;
using Zenvimex.Core.ViewModels;

namespace Zenvimex.Go.Core.Droid
{
    public abstract class BrowserView<T> : PhxFragment<T>  where T : BrowserViewModel
    {
        private WebView _webView;
        private MvxPropertyChangedListener _listener;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var view = this.BindingInflate(Resource.Layout.browser_view, null);



            _webView = view.FindViewById<WebView>(Resource.Id.webView);
            // Scripts, DOM storage and the app cache are on, and form data is not saved. Http
            // content inside an https page is never loaded.
            _webView.Settings.JavaScriptEnabled = true;
            _webView.Settings.SaveFormData = false;

            _webView.Settings.SetAppCacheEnabled(true);
            _webView.Settings.DomStorageEnabled = true;

            _webView.Settings.MixedContentMode = MixedContentHandling.NeverAllow;

            var client = new PhxInterceptingWebViewClient("switch://");

            _webView.SetWebViewClient(client);
            client.UrlRequest += OnUrlRequest;

            return view;
        }

        public override bool OnBackPressed()
        {
            ViewModel.CloseCommand.Execute();
            return true;
        }

        private void OnUrlRequest (string param)
        {
            // The reported string must parse as an absolute URI, or the Uri constructor throws.
            ViewModel.ProcessRequestCommand.Execute(new Uri(param));
        }

        public override void OnResume()
        {
            // The listener is created once and reused, while Listen is called again on each
            // resume.
            if (_listener == null)
                _listener = new MvxPropertyChangedListener(ViewModel);
            // The current URL is loaded at once, because the listener only reacts to later
            // changes.
            OnUrlUpdated();
            _listener.Listen(() => ViewModel.URL, OnUrlUpdated);

            base.OnResume();
        }

        private void OnUrlUpdated ()
        {
            if (_webView == null)
                return;
            // An empty URL leaves the current page as it is.
            if (string.IsNullOrEmpty(ViewModel.URL))
                return;

            _webView.LoadUrl(ViewModel.URL);
        }
    }

    /// <summary>
    /// The app's browser ("browser": sign-up and forgotten details pages): the page in its web
    /// view; back closes it.
    /// </summary>
    public class BrowserView : BrowserView<BrowserViewModel>
    {
    }
}
