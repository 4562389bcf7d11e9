/*
 * Completes the login flow from inside a browser view by catching navigations to the elteralogin
 * host, parsing their query string into key/value pairs, and turning the status and token values
 * into a LOGINFLOW receipt. Any other navigation is handed to the base browser handling unchanged.
 * A token received with a success status is kept for the Token property.
 */
using System;
using System.Collections.Generic;
using Zenvimex.Core.ViewModels;

namespace Zenvimex.Core
{
    /// <summary>
    /// This class is a view model for a browser that performs Eltera user logins.
    /// </summary>
    public class ElteraLoginBrowserViewModel : BrowserViewModel
    {
        //-----------------------------------------------------
        // Constants
        //-----------------------------------------------------

        public const string ELTERA_TBOX_USERNAME = "tbox-user";

        public const string ELTERA_LOGIN_HOST = "elteralogin";
        public const string ELTERA_STATUS_KEY = "status";
        public const string ELTERA_TOKEN_KEY = "token";

        public const string ELTERA_SUCCESS_VALUE = "success";
        public const string ELTERA_CANCEL_VALUE = "cancel";

        //-----------------------------------------------------

        private string _token;

        //-----------------------------------------------------

        public string Username { get => ELTERA_TBOX_USERNAME; }
        /// <summary>
        /// Null until a success callback arrives, and set back to null by a success callback that
        /// carries no token, because TryGetValue writes the default value when the key is missing.
        /// </summary>
        public string Token { get => _token; }

        //-----------------------------------------------------
        // Constructor
        //-----------------------------------------------------

        public ElteraLoginBrowserViewModel()
        {
        }

        //-----------------------------------------------------
        // BrowserViewModel
        //-----------------------------------------------------

        public override void ProcessRequestCommandExecute(Uri uri)
        {
            // Only a request whose host matches this string exactly takes the login path; every
            // other URI keeps the normal browser behaviour.
            if (uri.Host == ELTERA_LOGIN_HOST) {
                this.ProcessElteraLogin(uri);
            }
            else {
                base.ProcessRequestCommandExecute(uri);
            }
        }

        //-----------------------------------------------------

        private void ProcessElteraLogin(Uri uri)
        {
            Dictionary<string, string> queryParameters = new Dictionary<string, string>();

            // Uri.Query keeps the leading question mark when a query exists and is empty
            // otherwise, so the prefix is stripped before splitting. An empty query yields no
            // pairs, which ends the flow with false.
            string query = uri.Query;
            if (query.StartsWith("?")) {
                query = query.Substring(1);
            }

            var queries = query.Split(new string [] { "&" }, StringSplitOptions.RemoveEmptyEntries);

            foreach(var query2 in queries)
            {
                // Only the first '=' splits a pair, so "token=a=b" gives key token and value a=b.
                // Entries with no '=' or with an empty key (index 0) are dropped. Values are
                // stored as they appear, without URL decoding, and a repeated key makes Add throw.
                int index = query2.IndexOf("=");
                if (index > 0) {
                    var key = query2.Substring(0, index);
                    var value = query2.Substring(index + 1);
                    queryParameters.Add(key, value);
                }
            }

            this.ProcessElteraQueryParameters(queryParameters);
        }

        private void ProcessElteraQueryParameters(Dictionary<string, string> queryParameters)
        {
            // Trace: ?status=success&token=abc stores abc and completes with true. status=success
            // alone completes with false. status=cancel or a missing status completes with false.
            // Any other status value leaves the flow uncompleted.
            if (queryParameters.ContainsKey(ELTERA_STATUS_KEY)) {
                if (queryParameters[ELTERA_STATUS_KEY] == ELTERA_SUCCESS_VALUE) {
                    var hasToken = queryParameters.TryGetValue(ELTERA_TOKEN_KEY, out _token);

                    this.FlowCompletionSource.TrySetResult(new Phoenix.Core.FlowReceipt("LOGINFLOW", hasToken));
                }
                else if (queryParameters[ELTERA_STATUS_KEY] == ELTERA_CANCEL_VALUE) {
                    this.FlowCompletionSource.TrySetResult(new Phoenix.Core.FlowReceipt("LOGINFLOW", false));
                }
            }
            else {
                this.FlowCompletionSource.TrySetResult(new Phoenix.Core.FlowReceipt("LOGINFLOW", false));
            }
        }
    }
}
