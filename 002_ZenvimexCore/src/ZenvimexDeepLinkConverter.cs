/*
 * Translates incoming deeplinks into in-app navigation paths from a list of rules. The list and a
 * default path come from JSON or XML config, or from built-in rules when config gives none. To
 * translate a link, its fragment (or host) is tested against each rule in order. The first rule
 * that matches has its placeholders filled from path segments and query parameters. Then it is
 * checked for unfilled required placeholders and cleared of unfilled optional ones. A converter
 * needs its list set, through a Setup call, a Convert call or UpdateInfoList, before any link is
 * translated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Phoenix.Core;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Globalization;
using MvvmCross.Platform.Converters;

namespace Zenvimex.Core
{
	public class ZenvimexDeepLinkConverter : IDeepLinkConverter, IMvxValueConverter<JToken, IDeepLinkConverter>, IMvxValueConverter, IMvxValueConverter<XElement, IDeepLinkConverter>, IUpdateProperties<ZenvimexDeepLinkConverter>
	{
		#region private vars
		/// <summary>
		/// Read in order by DeeplinkToNavPath, so earlier rules win over later ones that also
		/// match.
		/// </summary>
		private List<DeeplinkInfo> _deepLinkInfoList;
        #endregion

        public string DefaultPath { get; private set;}

		/// <summary>
		/// A non-empty list replaces the rules. A null or empty list keeps the current rules, or
		/// loads the built-in ones if there are none.
		/// </summary>
		public void UpdateInfoList(List<DeeplinkInfo> deeplinkInfoList)
		{
			if(deeplinkInfoList != null && deeplinkInfoList.Count > 0)
			{
				this._deepLinkInfoList = deeplinkInfoList;
				return;
			}

			if(this._deepLinkInfoList == null || this._deepLinkInfoList.Count == 0)
			{
				this.FillDeepLinkInfoList();
			}
		}

		/// <summary>
		/// In the templates, {name} marks a required placeholder and [name] an optional one. Each
		/// pair maps a key read from the link to a placeholder name.
		/// </summary>
		protected void FillDeepLinkInfoList()
		{
			this._deepLinkInfoList = new List<DeeplinkInfo>();
			this._deepLinkInfoList.Add(new DeeplinkInfo("://main/live?id=[channelcode]")
									   .WithMatchingRegex(@"^(#/live)([/|?]|$).*")
									   .WithValidPair("live", "channelcode")
			);
			this._deepLinkInfoList.Add(new DeeplinkInfo("://main/home/synopsis?test=[test]&id={programId}&showId={showId}")
									   .WithMatchingRegex(@"^(#/shows)([/|?]|$).*")
									   .WithValidPair("shows", "showId")
									   .WithValidPair("episode", "programId")
			);
			this._deepLinkInfoList.Add(new DeeplinkInfo("://main/home/synopsis?id=unknowAssetId&showId={programId}")
									   .WithMatchingRegex(@"^(#/movie)([/|?]|$).*")
			                           .WithValidPair("movie", "programId")
			);
			this._deepLinkInfoList.Add(new DeeplinkInfo("://main/home/settings")
									   .WithMatchingRegex(@"^(#/settings)([/|?]|$).*")
			);
			this._deepLinkInfoList.Add(new DeeplinkInfo("://main/home/kids")
									   .WithMatchingRegex(@"^(#/kids)([/|?]|$).*")
			);
			this._deepLinkInfoList.Add(new DeeplinkInfo("://main/anytime")
									   .WithMatchingRegex(@"^(#/ondemand)([/|?]|$).*")
			);
			// The lookaheads need menuitem=ONDEMAND and seeAll=true anywhere after the prefix. The
			// next rule needs seeAll=false, so only one of the two can match.
			this._deepLinkInfoList.Add (new DeeplinkInfo ("://main/anytime/collection?title=[title]&showAll=[showAll]&filter=[filter]")
									   .WithMatchingRegex(@"^(#/explore[/|?])(?=.*\bmenuitem=ONDEMAND\b)(?=.*\bseeAll=true\b).*$")
				.WithValidPair("filter", "filter")
				.WithValidPair("title", "title")
				.WithValidPair("seeAll", "showAll")
			);
			this._deepLinkInfoList.Add (new DeeplinkInfo ("://main/anytime?filter=[filter]&title=[title]")
									   .WithMatchingRegex(@"^(#/explore[/|?])(?=.*\bmenuitem=ONDEMAND\b)(?=.*\bseeAll=false\b).*$")
				.WithValidPair("filter", "filter")
				.WithValidPair("title", "title")
			);
			// Needs both /shows/ and /episode/ in the link. The movie rule below needs /movie/; a
			// link with all three matches this rule first.
			this._deepLinkInfoList.Add(new DeeplinkInfo("media_flow?assetInfo={assetInfo}&showIdKey=shows&programIdKey=episode")
									   .WithMatchingRegex("^(#/play\\?origin=)(?=.*/shows/)(?=.*/episode/).*$")
				.WithValidPair("origin", "assetInfo")
			);
			this._deepLinkInfoList.Add(new DeeplinkInfo("media_flow?assetInfo={assetInfo}&showIdKey=movie")
									   .WithMatchingRegex("^(#/play\\?origin=)(?=.*/movie/).*$")
				.WithValidPair("origin", "assetInfo")
			);
		}

		/// <summary>
		/// A link that is empty or fails to unescape or parse ends with DefaultPath and the
		/// no-valid-path error. A link that parses but matches no rule ends the same way.
		/// </summary>
		public Task<DeepLinkParsingResult> DeeplinkToNavPath(string deeplink)
		{
			var result = new DeepLinkParsingResult();
			result.parsedValue = this.DefaultPath;
			result.errorMessage = new ErrorMessage(this, ErrorCategoryConstants.DeeplinkNoValidPathFound, ErrorReporting.ToReportingErrorCode(ErrorCategoryConstants.DeeplinkNoValidPathFound));

			Uri uri = null;
			if (!string.IsNullOrEmpty (deeplink)) {
				try {
					deeplink = Uri.UnescapeDataString (deeplink);
					uri = new Uri (deeplink);
				} catch (Exception) {
				}
			}

			if (uri != null) {
				var deeplinkPath = string.IsNullOrEmpty(uri.Fragment) ? uri.Host : uri.Fragment;
				if (!string.IsNullOrEmpty (deeplinkPath)) {
					foreach (var info in this._deepLinkInfoList) {
						if (Regex.IsMatch (deeplinkPath, info.MatchingRegex, RegexOptions.IgnoreCase)) {
							var mParsedQuery = deeplink.ParseQueryParameters ();
							if (mParsedQuery != null && mParsedQuery.Count > 0 && deeplink.Contains("?")) {
								uri = new Uri (deeplink.Split ('?') [0]);
							}
							// Each word/word pair in the path becomes a key and value:
							// "#/shows/abc/episode/123" gives (shows,abc) and (episode,123).
							var validPairs = Regex.Matches (deeplinkPath, @"([A-z]|[0-9])+/([A-z]|[0-9])+")
																								.Cast<Match>()
																								.Select(x => x.Value.Split('/'))
																								.Where(x => x.Length > 1)
																								.Select(x => new KeyValuePair<string, string>(x[0], x[1]))
																								.ToList();

							// Query parameters go after the path pairs, so a key found in both
							// takes its value from the path.
							validPairs.AddRange(mParsedQuery.ToList());
							result = this.BuildNavigationPath(validPairs, info);
							break;
						}
					}
				} else {
					// A parsed link with no fragment and no host clears the error, and the result
					// keeps DefaultPath.
					result.errorMessage = null;
				}

				if (result.errorMessage != null) {
					// On any error, the result path is set back to DefaultPath so callers still
					// have somewhere to go.
					result.parsedValue = this.DefaultPath;
				}
			}

			return Task.FromResult<DeepLinkParsingResult>(result);
		}

		/// <summary>
		/// For the shows rule with (shows,abc) and (episode,123): {showId} becomes abc and
		/// {programId} becomes 123. Since test=[test] stays unfilled, it is dropped, leaving
		/// id=123&amp;showId=abc.
		/// </summary>
		private DeepLinkParsingResult BuildNavigationPath(List<KeyValuePair<string,string>> linkValidPairs, DeeplinkInfo info)
		{
			var result = new DeepLinkParsingResult ();
			result.parsedValue = info.NavPath;

			if(info.ValidPairs != null)
			{
				foreach(var validPair in info.ValidPairs)
				{
					string paramValue = linkValidPairs.GetValueForKey(validPair.Key);
					// A link key that is missing or has an empty value leaves its placeholder in
					// place for the checks below.
					if(paramValue != null && !string.IsNullOrEmpty(paramValue))
					{
						result.parsedValue = this.ReplaceParamInNavPath (result.parsedValue, validPair.Value, paramValue);
					}
				}
			}

			if (result.errorMessage == null) {
				if (this.CheckNavPathValidity (result.parsedValue)) {
					result.parsedValue = this.RemoveOptionalParameters (result.parsedValue);
					result.errorMessage = null;
				} else { // Still contains required params
					// A {…} placeholder still left means a required value was missing from the
					// link.
					result.errorMessage = new ErrorMessage (this, ErrorCategoryConstants.DeeplinkInvalidPathFound, ErrorReporting.ToReportingErrorCode (ErrorCategoryConstants.DeeplinkInvalidPathFound));
				}
			}

			return result;
		}

		public bool CheckNavPathValidity(string navPath)
		{
			// True only when the path is non-empty and has no {…} outside brackets.
			// "id={programId}" fails, while a {…} inside [...] is allowed.
			return !string.IsNullOrEmpty (navPath) 
				&& !Regex.IsMatch (navPath, @"(?<!\[[^[\]]*)(\{.+})(?![^[\]]*\])");
		}

		public string RemoveOptionalParameters(string navPath)
		{
			if(string.IsNullOrEmpty(navPath))
			{
				return navPath;
			}

			var queryParams = navPath.ParseQueryParameters();
			// Query parameters whose value still holds a [...] not inside braces are unfilled
			// optional ones and are removed.
			var nullableParams = queryParams.Where(x => Regex.IsMatch(x.Value, @"(?<!\{[^[\}]*)(\[.+])(?![^[\}]*\})")).ToList();
			foreach(var item in nullableParams)
			{
				queryParams.Remove(item.Key);
			}
			// The path before the first '?' is rebuilt with only the remaining query parameters.
			navPath = navPath.Split ('?')[0].AddParametersToUrl (queryParams);
			return navPath;
		}

		public string ReplaceParamInNavPath(string navPath, string paramName, string paramValue)
		{
			if (string.IsNullOrEmpty (navPath)
			    || string.IsNullOrEmpty (paramName)
			    || string.IsNullOrEmpty (paramValue)) {
				return navPath;
			}

			// Both the required and the optional form of the name get the same value.
			navPath = navPath.Replace ("{" + paramName + "}", paramValue);
			return navPath.Replace ("[" + paramName + "]", paramValue);
		}

		public void SetupWithXMLConfig(XElement config)
		{
			// A fresh converter is built from the config, and then its path and rules are copied
			// into this instance.
			ZenvimexDeepLinkConverter converter = this.Convert (config, this.GetType(), null, null) as ZenvimexDeepLinkConverter;
			this.UpdateProperties (converter);
		}

		public void SetupWithJSONConfig(JToken config)
		{
			ZenvimexDeepLinkConverter converter = this.Convert (config, this.GetType(), null, null) as ZenvimexDeepLinkConverter;
			this.UpdateProperties (converter);
		}

		#region MvxConverter implementation

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// An exact XElement goes to the XML reader; anything else is cast to JToken.
			if(value.GetType() == typeof(XElement))
			{
				return Convert((XElement)value, targetType, parameter, culture);
			}

			return Convert((JToken)value, targetType, parameter, culture);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Passes the value to the Convert overload chosen for IDeepLinkConverter.
			return Convert((IDeepLinkConverter)value, targetType, parameter, culture);
		}
		#endregion

		#region IMvxValueConvert implementation
		// Value of type JToken
		public IDeepLinkConverter Convert (JToken value, Type targetType, object parameter, CultureInfo culture)
		{
			List<DeeplinkInfo> deeplinkInfoList = new List<DeeplinkInfo> ();
			ZenvimexDeepLinkConverter result = new ZenvimexDeepLinkConverter ();
			try {
				// DefaultPath is set on the new converter, but each rule below gets this
				// instance's DefaultPath as its path fallback.
				result.DefaultPath = value.GetNodeAtPath("defaultPath").ValueOrDefault<string>((""));

				JToken infos = value.GetNodeAtPath("infos");
				if(infos != null)
				{
					// Each item of the "infos" array is read as one rule by the DeeplinkInfo JSON
					// reader.
					var infoItems = infos.GetNodes ("[]");
					foreach(JToken infoItem in infoItems)
					{
						var deeplinkInfo = new DeeplinkInfo ();
						deeplinkInfo = deeplinkInfo.Convert(
							infoItem,
							typeof(DeeplinkInfo),
							this.DefaultPath,
							null
						) as DeeplinkInfo;

						deeplinkInfoList.Add (deeplinkInfo);
					}
				}
			} catch (Exception) {
			}
				
			// Rules read before any exception are kept; if none were read, the built-in rules
			// load.
			result.UpdateInfoList (deeplinkInfoList);
			return result;
		}

		// Value of type XElement
		public IDeepLinkConverter Convert (XElement value, Type targetType, object parameter, CultureInfo culture)
		{
			List<DeeplinkInfo> deeplinkInfoList = new List<DeeplinkInfo> ();
			ZenvimexDeepLinkConverter result = new ZenvimexDeepLinkConverter ();
			try {
				result.DefaultPath = value.Element("defaultPath").ValueOrDefault<string>((""));

				XElement infos = value.Element ("infos");
				// Each child of "infos" is one rule; a missing "infos" throws and is caught,
				// leaving the built-in rules.
				var elements = (infos.Elements ());
				foreach (XElement elem in elements) {
					DeeplinkInfo deeplinkInfo = new DeeplinkInfo ();
					deeplinkInfo = deeplinkInfo.Convert (elem, typeof(DeeplinkInfo), this.DefaultPath, null) as DeeplinkInfo;
					// Rules read before a failure stay in the list passed on below.
					deeplinkInfoList.Add (deeplinkInfo);				
				}
			} catch (Exception) {
			}

			result.UpdateInfoList (deeplinkInfoList);
			return result;
		}
		#endregion

		public void UpdateProperties (ZenvimexDeepLinkConverter obj)
		{
			this.DefaultPath = obj.DefaultPath;
			// The list itself is shared, not copied, so both converters now hold the same rules.
			this._deepLinkInfoList = obj._deepLinkInfoList;
		}
	}
}
