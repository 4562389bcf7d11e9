/*
 * Parses an HTTP response that holds XML into a success flag, error code, error message and sync
 * tokens, and can write a response back. Convert reads the body on a thread-pool task, blocks
 * until it finishes, fills this instance's properties and returns the instance itself. The
 * object-typed Convert chooses the direction from the runtime type of value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Zenvimex.API;
using Phoenix.Core;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Zenvimex.Core
{
	public class UserCatalogDataResponse : IMvxValueConverter<HttpResponseMessage, UserCatalogDataResponse>
	{
		public bool Success { get; private set; }

		public string ErrorCode { get; private set; }

		public string ErrorMessage { get; private set; }

		public List<UserCatalog> SyncTokens { get; private set; }

		public UserCatalogDataResponse ()
		{
			Success = false;
			SyncTokens = new List<UserCatalog> ();
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			// A UserCatalogDataResponse value goes to ConvertBack; anything else is cast to
			// HttpResponseMessage, so other types throw InvalidCastException and a null value
			// throws NullReferenceException.
			if (value.GetType () == typeof(UserCatalogDataResponse))
				return ConvertBack ((UserCatalogDataResponse)value, targetType, parameter, culture);
			return Convert ((HttpResponseMessage)value, targetType, parameter, culture);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			return ConvertBack ((UserCatalogDataResponse)value, targetType, parameter, culture);
		}

		public UserCatalogDataResponse Convert(HttpResponseMessage value, Type targetType, object parameter, CultureInfo culture) {
			// A null response keeps the defaults: Success false and an empty token list.
			if (value == null)
				return this;

			// Wait makes this call synchronous; any exception inside the task is swallowed, so a
			// failed read or parse keeps whatever properties were set before the failure.
			Task.Run (async () => {
				try {
					XDocument doc = await value.ReadToXDocumentAsync();

					if (doc != null) {
						// Check for an error response
						if (doc.Descendants("error").Any()) {
							Success = false;
							ErrorCode = doc.Root.Attribute("errorCode").ValueOrDefault(string.Empty);
							ErrorMessage = doc.Root.Attribute("errorMessage").ValueOrDefault(string.Empty);
						} else if (doc.Root.HasElements) {

							string successString = value.IsSuccessStatusCode ? "success" : "failed";
							// A root status attribute overrides the HTTP status. Without it, a 2xx
							// response counts as success; a 500 response whose status is "Success"
							// still sets Success true, because the comparison ignores case.
							string status = doc.Root.Attribute ("status").ValueOrDefault (successString);
							Success = "success".Equals (status, StringComparison.OrdinalIgnoreCase);

							SyncTokens = await value.ToUserCatalogSyncTokens ();
						}
					}
				}
				catch(Exception) {}
			}).Wait();

			return this;
		}

		/// <summary>
		/// Builds an OK response whose UTF-8 XML body has a result root carrying a success
		/// attribute.
		/// </summary>
		public HttpResponseMessage ConvertBack(UserCatalogDataResponse value, Type targetType, object parameter, CultureInfo culture) {
			HttpResponseMessage msg = new HttpResponseMessage (HttpStatusCode.OK);
			XElement rootElement = new XElement ("result");
			rootElement.SetAttributeValue ("success", value.Success);
			foreach (var token in value.SyncTokens) {
				rootElement.SetElementValue ("token", token);
			}

			msg.Content = new StringContent (rootElement.ToString (), Encoding.UTF8, "application/xml");
			return msg;
		}
	}
}
