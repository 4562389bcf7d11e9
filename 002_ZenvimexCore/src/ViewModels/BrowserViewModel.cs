/*
 * A dialog that shows a web page and closes itself on certain request URIs. Initialize takes the
 * "url" entry from the parameter bundle and URL-decodes it into URL. URIs passed to
 * ProcessRequestCommand close the dialog when their host is "back", "close" or "done".
 */
using System;
using System.Net;
using MvvmCross.Core.ViewModels;
using Phoenix.Core;

namespace Zenvimex.Core.ViewModels
{
    /// <summary>
    /// Browser view model.
    /// </summary>
    public class BrowserViewModel : DialogViewModel
    {
        public const string SWITCH_HOST = "switch://";
		string _url;

		MvxCommand<Uri> _processRequestCommand;

        public string URL
		{
			get { return _url; }
			set
			{
				_url = value;
				RaisePropertyChanged(() => URL);
			}
		}

		public MvxCommand<Uri> ProcessRequestCommand
		{
			get { return _processRequestCommand ?? (_processRequestCommand = new MvxCommand<Uri>(ProcessRequestCommandExecute)); }
		}

        public override System.Threading.Tasks.Task Initialize()
        {
            // A missing "url" entry gives "" here, so URL ends up empty.
            var param = GetParameterBundleValueForKey("url", "");
            URL = WebUtility.UrlDecode(param);

            return base.Initialize();
        }

		/// <summary>
		/// Process request
		/// </summary>
		/// <param name="uri">Uri.</param>
		public virtual void ProcessRequestCommandExecute(Uri uri)
		{
            if(uri.Host == "back" || uri.Host == "close" || uri.Host == "done")
            {
                NavigationService.NavigateCloseAsync(this);
            }
		}

        protected override void CloseCommandExecute()
        {
            // Unlike the request-driven close, this close passes the current NavigationContext.
            NavigationService.NavigateCloseAsync(this, context: NavigationContext);
        }
	}
}
