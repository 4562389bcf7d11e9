/*
 * Holds the app's setup settings and fills them from one of three sources: a zipped bundle whose
 * extracted XML is parsed, a JSON object, or built-in defaults. Every Convert overload writes into
 * this same instance and returns it, so the object is changed in place. The zip and JSON paths
 * also set a flag that later tells FetchFAQAsync and FetchTermsConditionsAsync where to read their
 * content. A failure while loading the zip drops into WithFallback, which resets settings to the
 * Default constants. UpdateProperties merges a newer bundle's channels and copy into an existing
 * one.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using MvvmCross.Platform.Logging;
using Phoenix.Core;
using MvvmCross.Platform.Converters;
using System.Collections.Generic;
using Zenvimex.API.Authentication;
using System.Linq;
using System.Collections.ObjectModel;
using Zenvimex.API;
using System.Threading.Tasks;
using Polly;
using System.IO;
using PCLStorage;
using Phoenix.Core.Security;
using MvvmCross.Platform;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Zenvimex.Core.ViewModels;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Zenvimex.Core
{
    /// <summary>
    /// Implements value-converter interfaces from XElement, IFile and JObject and back to XElement.
    /// The conversions fill and return this instance, so the converter object is also the resulting
    /// bundle.
    /// </summary>
    public class ZenvimexSetupBundle : SetupBundle, IMvxValueConverter<XElement, ZenvimexSetupBundle>, IMvxValueConverter<ZenvimexSetupBundle, XElement>, IMvxValueConverter<IFile, ZenvimexSetupBundle>, IMvxValueConverter<JObject, ZenvimexSetupBundle>, IZenvimexSetupBundle
    {
		/// <summary>
		/// Fallback for URLElteraLoginPage, used when configuration supplies no authUrl. Unlike the
		/// constants below, it is a static field, so its value is shared by every bundle instance.
		/// </summary>
		public static string URL_ELTERA_LOGIN_PAGE = "https://signon.partner.example/login?goto=https%3A%2F%2Fsignon.partner.example%2Fendstate%2Fgo%3FurlHookMode%3D1";

		#region API

		/// <summary>
		/// Private fallbacks read only inside this class. DefaultDialogTimeout backs five prompt
		/// timeouts at once: generic, feedback, device kickoff, PIN reset and PIN message. Changing
		/// it moves all five together.
		/// </summary>
		private const int DefaultDialogTimeout = 3000;
		private const int DefaultPromotionPlaybackDwellTimeMS = 3000;
		private const int DefaultPinLockoutTimeout = 10;
		private const int DefaultPinChallengeLimit = 3;
		private const bool DefaultIsDuplicateFilterEnabledWithinSource = false;
        private const int DefaultSynopsisDeckViewBufferLimit = 5;
        private const int DefaultRecentSearchesLimit = 12;
		/// <summary>
		/// Hours of guide data used when no epgHours entry is given. The XML path reads it from an
		/// hours attribute and the JSON path from epgHours.hours.
		/// </summary>
		private const int DefaultEpgHours = 36;
		private const int DefaultContentDiscoveryCacheMinutes = 60;
		/// <summary>
		/// Milliseconds. It becomes the MinimumCarouselUpdateInterval TimeSpan, giving 0.2 seconds
		/// when nothing is configured.
		/// </summary>
		private const int DefaultMinimumCarouselUpdateIntervalMilliseconds = 200;

		/// <summary>
		/// Defaults for the account web pages. Each matching property getter also returns these
		/// when its stored value is null or empty, so an empty string in configuration still
		/// resolves to the constant.
		/// </summary>
		public const string URL_CREATE_USERNAME = "https://www.provider.example/register/inapp/iphone/default.htm";
		public const string URL_FORGOT_USERNAME = "https://www.provider.example/register/inapp/iphone/forgotten-username/default.htm";
		public const string URL_FORGOT_PASSWORD = "https://www.provider.example/register/inapp/iphone/forgot-password/default.htm";
		public const string URL_LINK_ACCOUNT = "https://www.provider.example/register/inapp/iphone/link-account/default.htm";

		/// <summary>
		/// Fraction default for ConsiderAssetComplete, on a scale where 1.0 is the whole. It is
		/// read from the watchlist section's considerComplete value.
		/// </summary>
		public const double CONSIDER_ASSET_COMPLETE = 0.95;
		public const string EPG_NO_LISTINGS_AVAILABLE = "No listings available";
		public const string DefaultOzTamKey = "YOUR_OZTAM_KEY";
		/// <summary>
		/// A null here means no client-config endpoint. Both conversion paths reset
		/// ClientConfigApiEndpoint to null unless apiEndpoints supplies clientConfigEndpoint.
		/// </summary>
		public const string DefaultClientConfigApiEndpoint = null;
		public const string DefaultSegmentWriteKey = "YOUR_SEGMENT_WRITE_KEY";
		public const string DefaultSegmentServer = "api.segment.io";
		public const string DefaultOzTAMServer = "https://deliver.oztam.com.au/api/meter";
		public const string DefaultContentDiscoveryEndpoint = "https://zenvimex-prod-elb.digitalsmiths.net/sd/zenvimex/";
		public const string DefaultContentDiscoveryEventEndpoint = "https://zenvimex-prod-events.digitalsmiths.net/sd/zenvimex/";
		/// <summary>
		/// Comma-separated fractions parsed with the invariant culture. Double.Parse accepts the
		/// space after each comma, so this yields 0.25, 0.5 and 0.9.
		/// </summary>
		public const string DefaultSegmentPlayerPosition = "0.25, 0.5, 0.9";
		public const int DefaultPlayerMaxNumberOfShowItemsToShowAfterCurrentItem = 3;
		public const bool DefaultPlayerYMALUseShowTitle = true;
		public const int DefaultGracePeriodInMinutes = 3;
		/// <summary>
		/// DownloadFailureRetrySeed stays a plain integer. The sync, TTL, guard, safety and
		/// kick-start values are turned into TimeSpans using the unit in their names; the
		/// unsuffixed guard, safety and kick-start values are treated as milliseconds.
		/// </summary>
		public const int DefaultDownloadFailureRetrySeed = 10000;
		public const int DefaultDownloadSyncPeriodInSeconds = 60;
		public const int DefaultAutoDeleteFailedDownloadAfterMinutes = 1440;
		public const int DefaultDownloadGracePeriodGuardPeriod = 0;
		public const int DefaultDownloadGraceSafetyPeriod = 30000;
		public const int DefaultTTLExpiredDownloadsInSeconds = 30;
		/// <summary>
		/// Comma-separated list. Splitting this default yields a single-element DownloadErrorCodes
		/// list.
		/// </summary>
		public const string DefaultDownloadErrorCodes = "JV0001";
		public const int DefaultDownloadKickstartThrottle = 15000;
		public const int DefaultDownloadKickstartWaitTime = 2000;
		public const bool DefaultDownloadKickStartEnabled = true;
		/// <summary>
		/// 10800 seconds converts to a three-hour PlayerStillWatchingTimeout.
		/// </summary>
		public const int DefaultPlayerStillWatchingTimeOutInSeconds = 10800;
		public const int DefaultPlayerEndOfAssetShowControlsPeriodInMS = 5000;
		public const int DefaultPlayerMinTimeToShowConnectionSwitchingInMS = 3000;
		public const int DefaultTimerBufferToCheckEnablingGracePeriodInSeconds = 10;
		public const int DefaultPlayerControlAutoDismissInterval = 2000;
		public const int DefaultPlayerStillWatchingNoActionTimeOutInSeconds = 5;
		public const int DefaultPlayerNextEpisodeNotificationPeriodInSeconds = 30;
		public const int DefaultLivePlaybackSeekBufferInMS = 30000;
		public const int DefaultVODPlaybackSeekBufferInMS = 1000;
		public const int DefaultChromecastConnectionTimeoutInMS = 10000;
		public const int DefaultChromecastLoadTimeoutInMS = 15000;
		/// <summary>
		/// 300000 ms is a five-minute progress completion interval.
		/// </summary>
		public const int DefaultContinueWatchingProgressCompletionIntervalInMS = 300000;
		public const int DefaultUserCatalogUpdateSyncTokenIntervalInMS = 60000;
		public const int DefaultUserCatalogAPIRequestTimeoutInMS = 5000;
		public const int DefaultUserCatalogSynopsisUITimeOutInMS = 2000;
		/// <summary>
		/// By default, both VOD and live progress is read and written locally and never remotely.
		/// Only the continueWatching section can switch these flags.
		/// </summary>
		public const bool DefaultContinueWatchingVODReadRemote = false;
		public const bool DefaultContinueWatchingVODWriteRemote = false;
		public const bool DefaultContinueWatchingVODReadLocal = true;
		public const bool DefaultContinueWatchingVODWriteLocal = true;
		public const bool DefaultContinueWatchingLiveReadLocal = true;
		public const bool DefaultContinueWatchingLiveWriteLocal = true;
		public const bool DefaultContinueWatchingLiveReadRemote = false;
		public const bool DefaultContinueWatchingLiveWriteRemote = false;
		/// <summary>
		/// Catalog list ids used when userCatalog supplies no continueWatching-listId or
		/// watchlist-listId.
		/// </summary>
		public const string DefaultContinueWatchingCatalogName = "continue-watching";
		/// <summary>
		/// Push notifications are off by default, with an empty name and uri, so enabling them
		/// takes an explicit pushNotification section.
		/// </summary>
		public const bool DefaultPushNotificationEnabled = false;
		public const string DefaultPushNotificationName = "";
		public const string DefaultPushNotificationUri = "";
		public const string DefaultWatchListCatalogName = "watchlist";
		public const bool DefaultWatchlistEnableUI = true;
		public const int DefaultOTAInstallTimeoutMS = 20000;
		public const string URL_VERSION_PAGE = "https://www.provider.example/register/inapp/iphone/default.htm";

		/// <summary>
		/// Eight flags taken from the continueWatching section's vod and live sub-entries. Each
		/// comes from readLocal, writeLocal, readRemote or writeRemote, and the matching default
		/// fills any gap.
		/// </summary>
		public bool ContinueWatchingVODReadRemote { get; private set;}
		public bool ContinueWatchingVODWriteRemote { get; private set;}
		public bool ContinueWatchingVODReadLocal { get; private set;}
		public bool ContinueWatchingVODWriteLocal { get; private set;}
		public bool ContinueWatchingLiveReadLocal { get; private set;}
		public bool ContinueWatchingLiveWriteLocal { get; private set;}
		public bool ContinueWatchingLiveReadRemote { get; private set;}
		public bool ContinueWatchingLiveWriteRemote { get; private set;}

		/// <summary>
		/// Raw value from configuration. Read URLVersionPage instead, which substitutes
		/// URL_VERSION_PAGE when this is null or empty.
		/// </summary>
		public string _URLVersionPage;
		public string URLVersionPage { get {
			return string.IsNullOrEmpty(_URLVersionPage) ? URL_VERSION_PAGE : _URLVersionPage;
			} 
			private set {
				_URLVersionPage = value;
			}
		}

		/// <summary>
		/// Stored text for an empty guide. The getter swaps in EPG_NO_LISTINGS_AVAILABLE when it is
		/// null or empty.
		/// </summary>
		private string _NoEPGListingsText;
		public string NoEPGListingsText { get {
			return string.IsNullOrEmpty(_NoEPGListingsText) ? EPG_NO_LISTINGS_AVAILABLE : _NoEPGListingsText;
			}

			private set {
				_NoEPGListingsText = value;
			}
		}

        /// <summary>
        /// Tap count default for EETapCount. EEEnabled itself defaults to false on every path.
        /// </summary>
        private const int DefaultEETapCount = 10;
		/// <summary>
		/// Seek buffers are kept as integer milliseconds (defaults 30000 for live, 1000 for VOD),
		/// unlike the download and player periods, which are converted to TimeSpan when read.
		/// </summary>
		public int LivePlaybackSeekBuffer {get; private set;}
        public int VODPlaybackSeekBuffer { get; private set; }
        public int DownloadFailureRetrySeed { get; private set; }
		public TimeSpan DownloadSyncPeriod { get; private set; }
		public TimeSpan AutoDeleteFailedDownloadAfterPeriod { get; private set; }
		public TimeSpan DownloadGracePeriodGuardPeriod { get; private set; }
		public TimeSpan DownloadGraceSafetyPeriod {get; private set; }
		/// <summary>
		/// Built by splitting a comma-separated string without trimming. A value written as "A, B"
		/// yields "A" and " B".
		/// </summary>
		public List<string> DownloadErrorCodes { get; private set; }
		public TimeSpan TTLExpiredDownloads { get; private set; }
        public TimeSpan DownloadKickStartThrottlePeriod { get; private set; }
        public TimeSpan DownloadKickStartWaitTime { get; private set; }
        public bool EnableDownloadKickStart { get; private set; }
        public TimeSpan ChromecastConnectionTimeout { get; private set; }
        public TimeSpan ChromecastLoadTimeout { get; private set; }

        public int EPGHours { get; private set; }
		public TimeSpan ContentDiscoveryCacheMinutes { get; private set; }
		public int ContentDiscoveryLiveMaxResults { get; private set; }
		public int ContentDiscoveryVODMaxResults { get; private set; }
		public int ContentDiscoveryMinCharForAutoSuggest { get; private set; }
		public int ContentDiscoveryMaxCharForSearchQuery { get; private set; }

		public int DeviceManagementMaxSlots {get; private set; }

		public int PlayerBufferingReportInterval {get; private set; }
		/// <summary>
		/// Analytics and deeplinking settings each exist as an XML element and as a JSON token. The
		/// zip path fills the XElement member and the JSON path fills the JToken twin. The other
		/// member of each pair keeps whatever value it already had.
		/// </summary>
		private XElement _analyticsConfig;
		public XElement AnalyticsConfig { get { return _analyticsConfig; } private set { _analyticsConfig = value;} }
		private JToken _analyticsConfigJSON;
		public JToken AnalyticsConfigJSON { get { return _analyticsConfigJSON; } private set { _analyticsConfigJSON = value;} }

		private XElement _deeplinkingConfig;
		public XElement DeeplinkingConfig { get { return _deeplinkingConfig; } private set { _deeplinkingConfig = value; } }
		private JToken _deeplinkingConfigJSON;
		public JToken DeeplinkingConfigJSON { get { return _deeplinkingConfigJSON; } private set { _deeplinkingConfigJSON = value; } }
		/// <summary>
		/// Raw chromecast settings token. It is assigned only when the JSON settings contain a
		/// chromecast entry; the typed cast timeouts are read separately.
		/// </summary>
		private JToken _chromecastConfigJSON;
		public JToken ChromecastConfigJSON { get { return _chromecastConfigJSON; } private set { _chromecastConfigJSON = value; } }

		/// <summary>
		/// The same null-or-empty fallback pattern applies to this URL, the other two account URLs
		/// and the login page URL below.
		/// </summary>
		public string _URLCreateUsername;
		public string URLCreateUsername { get {
				return string.IsNullOrEmpty(_URLCreateUsername) ? URL_CREATE_USERNAME : _URLCreateUsername;
			} private set {
				_URLCreateUsername = value;
			}
		}

		public string _URLForgotUsername;
		public string URLForgotUsername { get{
				return string.IsNullOrEmpty(_URLForgotUsername) ? URL_FORGOT_USERNAME : _URLForgotUsername;
			} private set {
				_URLForgotUsername = value;
			}
		}

		public string _URLForgotPassword;
		public string URLForgotPassword { get{
				return string.IsNullOrEmpty(_URLForgotPassword) ? URL_FORGOT_PASSWORD : _URLForgotPassword;
			} private set {
				_URLForgotPassword = value;
			}
		}

		public string _URLLinkAccount;
		public string URLLinkAccount { get{
				return string.IsNullOrEmpty(_URLLinkAccount) ? URL_LINK_ACCOUNT : _URLLinkAccount;
			} private set {
				_URLLinkAccount = value;
			}
		}

		public string _URLElteraLoginPage;
		public string URLElteraLoginPage { get{
				return string.IsNullOrEmpty(_URLElteraLoginPage) ? URL_ELTERA_LOGIN_PAGE : _URLElteraLoginPage;
			} private set {
				_URLElteraLoginPage = value;
			}
		}

		#endregion // API

		/// <summary>
		/// Returns the XML strings document used by WithFallback when no bundle could be loaded.
		/// The app name from IApplicationProperties replaces both {0} placeholders. Because the
		/// text passes through String.Format, any literal brace added to it must be doubled, or the
		/// call throws FormatException.
		/// </summary>
		private string FallbackCopy()
        {
            return String.Format("\n\t\t<strings>\n\t\t\t<stringSet setId=\"copy\">\n\t\t        <stringData id=\"OfflineTitle\">\n\t\t            <![CDATA[No internet connection]]>\n\t\t        </stringData>\n\t\t        <stringData id=\"OfflineOK\">\n\t\t            <![CDATA[Try Again]]>\n\t\t        </stringData>\n\t\t        <stringData id=\"OfflineMessage\">\n\t\t            <![CDATA[You need to be connected to the internet to use {0}.]]>\n\t\t        </stringData>\n\t\t\t\t<stringData id=\"ConfirmExitDlgTitle\">\n\t\t            <![CDATA[Exit {0}?]]>\n\t\t        </stringData>\n\t\t        <stringData id=\"ConfirmExitDlgMsg\">\n\t\t            <![CDATA[Are you sure you want to exit the application?]]>\n\t\t        </stringData>\n                <stringData id=\"HomeBreadcrumb\">\n                    <![CDATA[Home]]>\n                </stringData>\n\t\t\t</stringSet>\n\t\t</strings>",
				Mvx.Resolve<IApplicationProperties>().AppName);
        }

        #region API Convert

		/// <summary>
		/// Image id built from the VOD site id, resolved again on every read. With a site id of 42
		/// this yields 0:42:STATIC:SIGNUP. The tablet variant below appends _WIDE to the last
		/// segment.
		/// </summary>
		private string DefaultPhoneSignUpImageId { 
			get { return string.Format("0:{0}:STATIC:SIGNUP",
				Mvx.Resolve<IApplicationProperties> ().VODSiteID); }
		}

		private string DefaultTabletSignUpImageId { 
			get { return string.Format ("0:{0}:STATIC:SIGNUP_WIDE",
				Mvx.Resolve<IApplicationProperties> ().VODSiteID);}
		}

		public string ClientConfigApiEndpoint { get; private set; }

		public string ContentDiscoveryEndpoint { get; private set; }

		public string ContentDiscoveryEventEndpoint { get; private set; }

		public int ContinueWatchingProgressCompletionIntervalInMS { get; private set; }

		public int UserCatalogUpdateSyncTokenIntervalInMS { get; private set; }

		public int UserCatalogAPIRequestTimeoutInMS { get; private set; }

		public int UserCatalogSynopsisUITimeoutInMS { get; private set; }

		public bool PushNotificationEnabled { get; private set; }

		public string PushNotificationName { get; private set; }

		public string PushNotificationUri { get; private set; }

		public string ContinueWatchingCatalogName { get; private set; }

		public string WatchListCatalogName { get; private set; }

		public bool WatchlistEnableUI { get;  private set; }

		public int OTAInstallTimeoutMS { get; private set; }

		public int GenericDialogPromptTimeout { get; private set; }

		public int PromotionPlaybackDwellTimeMS { get; private set; }

		public int FeedbackPromptTimeout { get; private set; }

		public int DeviceKickoffPromptTimeout { get; private set; }

		public int PinResetPromptTimeout { get; private set; }

		public int PinMessagePromptTimeout { get; private set; }

		public int PinLockoutTimeout { get; private set; }

		public int PinChallengeLimit { get; private set; }

		public string PhoneSignUpImageId { get; private set; }

		public string TabletSignUpImageId { get; private set; }

		public int SynopsisDeckViewBufferLimit { get; private set; }

		public int RecentSearchesLimit { get; private set; }

		public List<int> TimerPeriods { get; private set; }

		public bool IsDuplicateFilterEnabledWithinSource { get; private set; }

		public int EETapCount { get; private set; }

		public bool EEEnabled { get; private set; }

		/// <summary>
		/// Computed on each read. Only iOS devices can be rejected; every other OS returns true.
		/// The model number gets the SWITCHSUPPORTS_ prefix and is hashed to hex, and the device
		/// lists are compared against that hash, not the plain model. Three checks run in order: a
		/// non-empty SupportedDevices that lacks the hash rejects, a hash present in
		/// UnSupportedDevices rejects, and a device class present in UnSupportedClasses rejects.
		/// </summary>
		public bool IsDeviceSupported { get {
				var device = Mvx.Resolve<IPlatformProperties> ();
				var hasher = Mvx.Resolve<IMD5Hasher> ();
				
				string modelId = hasher.ToHashedHexString ("SWITCHSUPPORTS_" + device.DeviceModelNumber);
				string classId = device.DeviceClass;

				bool supported = true;
				
				if (device.OS == OSEnvironment.iOS) {
					// Suppose SupportedDevices holds hashes A and B and the device hashes to C.
					// This first test then rejects the device before either unsupported list is
					// examined. When SupportedDevices is null or empty, the test is skipped and
					// every model passes it.
					if (SupportedDevices != null && SupportedDevices.Count () > 0 && SupportedDevices.FirstOrDefault (x => x == modelId) == null) {
						supported = false;
						return supported;
					} 
					
					if (UnSupportedDevices != null && UnSupportedDevices.Count () > 0 && UnSupportedDevices.FirstOrDefault (x => x == modelId) != null) {
						supported = false;
						return supported;
					} 
					if (UnSupportedClasses != null && UnSupportedClasses.Count () > 0 && UnSupportedClasses.FirstOrDefault (x => x == classId) != null) {
						supported = false;
						return supported;
					}
				} 
				
				return supported;
			} }

		/// <summary>
		/// Capability flags set by the JSON path only when settings contain version.capabilities. A
		/// missing flag inside that node becomes false. Without the node, the previous values stay.
		/// </summary>
		public bool hdCapable;
		public bool HDCapable { get{ return hdCapable; } set{ hdCapable = value; } }

		private bool _ccCapable;
		public bool CCCapable{ get{ return _ccCapable; } set{ _ccCapable = value; } }

		/// <summary>
		/// These sequences are lazy queries over the source document, evaluated again on every
		/// IsDeviceSupported read. In the XML path, an entry lacking its authModel or class
		/// attribute throws at that point rather than during conversion.
		/// </summary>
		public IEnumerable<string> SupportedDevices { get; private set; }

		public IEnumerable<string> UnSupportedDevices { get; private set; }

		public IEnumerable<string> UnSupportedClasses { get; private set; }

		public double ConsiderAssetComplete { get; private set; }

		public string OzTamKey { get; private set;}

		public string OzTAMServerUrl { get; private set;}

		public string SegmentWriteKey { get; private set;}

		public string SegmentServer { get; private set;}

		/// <summary>
		/// Fractions parsed from a comma-separated string with the invariant culture, so values
		/// need a decimal point whatever the device locale.
		/// </summary>
		public List<double> SegmentPlayerViewedPositions { get; private set;}

		public int PlayerMaxNumberOfShowItemsToShowAfterCurrentItem { get; private set; }

		public bool PlayerYMALUseShowTitle { get; private set; }

		public int GracePeriodInMinutes { get; private set; }

		public int TimerBufferToCheckEnablingGracePeriodInSeconds { get; private set;}

        public TimeSpan PlayerStillWatchingTimeout { get; private set; }

        public TimeSpan PlayerStillWatchingNoActionTimeout { get; private set; }

        public TimeSpan PlayerEndOfAssetShowControlsPeriod { get; private set; }

        public TimeSpan PlayerMinTimeToShowConnectionSwitching { get; private set; }

        public TimeSpan PlayerControlAutoDismissInterval { get; private set; }

		public TimeSpan MinimumCarouselUpdateInterval { get; private set; }

        public TimeSpan PlayerNextEpisodeNotificationPeriod { get; private set; }

		/// <summary>
		/// General is passed as the fallback to ToClassificationCategory, and it is also the value
		/// the fallback path sets.
		/// </summary>
		public ClassificationCategory DefaultClassification { get; private set; }

		#endregion

		/// <summary>
		/// Untyped converter entry point. An XElement goes to the XML overload; any other value is
		/// cast to JObject, and the cast fails for other types. Every exception, including parse
		/// failures inside the overloads, is swallowed and null is returned, so callers must treat
		/// null as a failed load. Settings applied to this instance before the throw stay set.
		/// </summary>
		public object Convert (object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			ZenvimexSetupBundle bundle = null;
			try {
				if (value is XElement) {
					bundle = Convert((XElement)value, targetType, parameter, culture);
				} else {
					bundle = Convert((JObject)value, targetType, parameter, culture);
				}
			} catch (Exception) {}
			return bundle;
		}

		/// <summary>
		/// Wraps the XML from the bundle overload in an XDocument with a UTF-8 declaration. If that
		/// conversion throws, the document holds an empty setup element instead, so the result is
		/// never null.
		/// </summary>
		public object ConvertBack (object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{ 
			var xml = new XElement("setup", "");
			try {
				xml = Convert((ZenvimexSetupBundle)value, targetType, parameter, culture);
			} catch (Exception) {}
			return new XDocument(new XDeclaration("1.0","utf-8",null),xml);
		}

		/// <summary>
		/// Serialises only the channel list: a setup element holding a channels element, filled by
		/// ChannelManager.ConvertBack using the current UI culture. Other settings are not written
		/// out.
		/// </summary>
		public XElement Convert (ZenvimexSetupBundle value, Type targetType = null, object parameter = null, System.Globalization.CultureInfo culture = null)
		{
			var element = new XElement ("setup", 
							new XElement("channels", value.ChannelManager.ConvertBack(value.ChannelManager, typeof(System.Xml.Linq.XElement), null, System.Globalization.CultureInfo.CurrentUICulture)));

			return element;
		}

		/// <summary>
		/// Walks two levels of children under the menuItems token and converts each grandchild with
		/// one shared MenuItem converter. A node whose conversion throws is dropped silently, so a
		/// malformed entry shortens the menu instead of failing the load.
		/// </summary>
		private ObservableCollection<MenuItem> ConvertMenuItems(JToken jElement) {
			var items = new ObservableCollection<MenuItem> ();
			var converter = new MenuItem ();
			foreach (var level in jElement) {
				foreach (var node in level) {
					try {
						var mi = converter.Convert(node, typeof(MenuItem), null, null);
						items.Add(mi);
					} catch (Exception) {

					}
				}
			}
			return items;
		}

		/// <summary>
		/// Converts every menuItem element at any depth, in document order, skipping entries whose
		/// conversion throws.
		/// </summary>
		private ObservableCollection<MenuItem> ConvertMenuItems(XElement xElement) {
			var items = new ObservableCollection<MenuItem> ();
			var converter = new MenuItem ();
			foreach (var node in xElement.Descendants("menuItem")) {
				try {
					var mi = converter.Convert(node, typeof(MenuItem), null, null);
					items.Add(mi);
				} catch (Exception) {
					
				}
			}
			return items;
		}

		/// <summary>
		/// Collects the errorCode attribute of every item element at any depth. Items without the
		/// attribute are skipped, duplicates are kept and document order is preserved.
		/// </summary>
		private List<string> ConvertDialogErrors(XElement xElement) {
			var items = new List<string> ();
			foreach (var node in xElement.Descendants("item")) {
				var i = node.Attribute ("errorCode").ValueOrDefault ((string)null);
				if(i != null){
					items.Add(i);
				}
			}
			return items;
		}

        /// <summary>
        /// Starts with an empty ChannelManager and an empty DialogErrors list. The conversions
        /// replace these only when their sections exist, so they are never left null.
        /// </summary>
        public ZenvimexSetupBundle()
        {
            ChannelManager = new ChannelManager();
			DialogErrors = new List<string> ();
        }

        /// <summary>
        /// Chooses where FetchFAQAsync and FetchTermsConditionsAsync load content: true means the
        /// extracted XML files from the zip, false means the saved setup.json. Whichever of the
        /// IFile or JObject overloads ran last sets it; it starts as true.
        /// </summary>
        private bool _isZipBased = true;

        /// <summary>
        /// Extracts the archive into a setupBundleExtract subfolder of the Resources special
        /// folder, then reads that folder's files for the current service id. The work runs on the
        /// thread pool while the caller blocks until it finishes. On return the instance is
        /// therefore either populated from the bundle or reset by the fallback. Any exception
        /// during extraction, lookup or parsing is caught and sent to WithFallback.
        /// </summary>
        public ZenvimexSetupBundle Convert(IFile value, Type targetType, object parameter = null, CultureInfo culture = null) {

			_isZipBased = true;

            var file = Task.Run(async () => {
                try {

                    var specialFoldersService = Mvx.Resolve<ISpecialFoldersService>();
                    var setupBundleExtractionPath = specialFoldersService.GetOrCreateSpecialFolderPath(SpecialFolderType.Resources).UrlCombine("setupBundleExtract/");
                    
					var setupBundleExtractFolder = await FileSystem.Current.LocalStorage.CreateFolderAsync(setupBundleExtractionPath, CreationCollisionOption.OpenIfExists);

					var archiveService = Mvx.Resolve<IArchiveService>();
					// Extraction writes into the folder created above. The source stream is the
					// given file, opened read-only.
					await archiveService.ExtractAsync(await value.OpenAsync(PCLStorage.FileAccess.Read), setupBundleExtractionPath);

					var session = Mvx.Resolve<IZenvimexAuthenticationSession>();
					// File names embed the service id. An id of xyz selects bundleData.xyz.xml and
					// str/copy.xyz.xml.
					string serviceID = session.ServiceTypeIDToFileIdentifier ();

					var bundleData = await setupBundleExtractFolder.GetFileAsync(String.Format("bundleData.{0}.xml", serviceID));
					var stringsFolder = await setupBundleExtractFolder.GetFolderAsync(@"str");
					var copyData = await stringsFolder.GetFileAsync(String.Format("copy.{0}.xml", serviceID));
					// The faq and terms files are fetched here only to confirm they exist; the
					// Fetch methods read their contents later. If either lookup throws, the whole
					// load falls back.
					await stringsFolder.GetFileAsync(String.Format("faq.{0}.xml", serviceID)); // Cache
					await stringsFolder.GetFileAsync (String.Format ("terms.{0}.xml", serviceID)); // Cache

					XElement element = XDocument.Parse(await bundleData.ReadAllTextAsync()).Root;
					
					// The XML overload fills this same instance, so its return value is not
					// needed. Logging is then taken from the same root, and the copy file replaces
					// AppCopyManager outright rather than merging into it.
					Convert(element, typeof(ZenvimexSetupBundle), null, null);

					AnalyticsConfig = element.Element("logging");

					element = XDocument.Parse(await copyData.ReadAllTextAsync()).Root;

					AppCopyManager = (IAppCopyManager)new AppCopyManager().Convert(element, null, null, null);


                } catch (Exception) {
                    WithFallback();
                }
            });

			// Blocking here makes this converter synchronous for its callers. Load errors are
			// caught inside the task, so they show up here as fallback values rather than
			// exceptions.
			Task.WhenAll (file).Wait();

			return this;
		}

		/// <summary>
		/// Reads every setting from the bundleData root and returns this. The five structural
		/// sections (menu items, dialog errors, channels, version, deeplinking) are replaced only
		/// when present, so earlier values survive a bundle that omits them. Scalar settings are
		/// reassigned on every call, each through ValueOrDefault with its Default constant as the
		/// fallback.
		/// </summary>
		public ZenvimexSetupBundle Convert(XElement value, Type targetType, object parameter, CultureInfo culture) {

			if (value.Element ("menuItems") != null) {
				MenuItems = ConvertMenuItems (value.Element ("menuItems"));
			}

			if (value.Element ("dialogerrors") != null) {
				DialogErrors = ConvertDialogErrors (value.Element ("dialogerrors"));
			}

			if (value.Element ("channels") != null) {
				ChannelManager = new ChannelManager ().Convert (value.Element ("channels"), null, null, null);
			}

			if (value.Element ("version") != null) {
				base.Version = new VersionInfo ().Convert (value.Element ("version"), typeof(VersionInfo), null, null);
			}

			if (value.Element ("deeplinking") != null) {
				DeeplinkingConfig = value.Element ("deeplinking");
			}

			// Four prompt timeouts share DefaultDialogTimeout as their fallback. PIN lockout and
			// the challenge limit have their own defaults.
			GenericDialogPromptTimeout = value.Element ("genericDialogPromptTimeout").ValueOrDefault (DefaultDialogTimeout);
			PromotionPlaybackDwellTimeMS = value.Element ("promotionPlaybackDwellTimeMS").ValueOrDefault (DefaultPromotionPlaybackDwellTimeMS);
			FeedbackPromptTimeout = value.Element ("feedbackPromptTimeout").ValueOrDefault (DefaultDialogTimeout);
			DeviceKickoffPromptTimeout = value.Element ("deviceKickoffPromptTimeout").ValueOrDefault (DefaultDialogTimeout);
			PinResetPromptTimeout = value.Element ("pinResetPromptTimeout").ValueOrDefault (DefaultDialogTimeout);
			PinMessagePromptTimeout = value.Element ("pinMessagePromptTimeout").ValueOrDefault (DefaultDialogTimeout);
			PinLockoutTimeout = value.Element ("pinLockoutTimeout").ValueOrDefault (DefaultPinLockoutTimeout);
			PinChallengeLimit = value.Element ("pinChallengeLimit").ValueOrDefault (DefaultPinChallengeLimit);

			RecentSearchesLimit = value.Element ("recentSearchesLimit").ValueOrDefault (DefaultRecentSearchesLimit);

			PhoneSignUpImageId = value.Element ("phoneSignUpImageId").ValueOrDefault (DefaultPhoneSignUpImageId);
			TabletSignUpImageId = value.Element ("tabletSignUpImageId").ValueOrDefault (DefaultTabletSignUpImageId);

			URLCreateUsername = value.Element ("urlCreateUsername").ValueOrDefault (URL_CREATE_USERNAME);
			URLForgotUsername = value.Element ("urlForgotUsername").ValueOrDefault (URL_FORGOT_USERNAME);
			URLForgotPassword = value.Element ("urlForgotPassword").ValueOrDefault (URL_FORGOT_PASSWORD);
			URLLinkAccount = value.Element ("urlLinkAccount").ValueOrDefault (URL_LINK_ACCOUNT);
			// The login URL is the authUrl attribute of tboxAuth. The null-safe helpers are
			// chained so that a missing tboxAuth element falls through to the default.
			URLElteraLoginPage = value.ElementNullSafe ("tboxAuth").AttributeNullSafe ("authUrl").ValueOrDefault (URL_ELTERA_LOGIN_PAGE);

			IsDuplicateFilterEnabledWithinSource = value.Element ("isDuplicateFilterEnabledWithinSource").ValueOrDefault (DefaultIsDuplicateFilterEnabledWithinSource);
			// epgHours keeps its value in an hours attribute, not in element text.
			EPGHours = value.ElementNullSafe ("epgHours").AttributeNullSafe ("hours").ValueOrDefault (DefaultEpgHours);
			NoEPGListingsText = value.Element ("noEPGListingsText").ValueOrDefault (EPG_NO_LISTINGS_AVAILABLE);

			// Descendants searches at any depth, so device lists nested inside other elements are
			// still found.
			SupportedDevices = value.Descendants ("supportedDevices").Elements ("device").Select (x => x.Attribute ("authModel").Value);
			UnSupportedDevices = value.Descendants ("unsupportedDevices").Elements ("device").Select (x => x.Attribute ("authModel").Value);
			UnSupportedClasses = value.Descendants ("unsupportedClasses").Elements ("device").Select (x => x.Attribute ("class").Value);

			URLVersionPage = value.Element ("urlVersion").ValueOrDefault (URL_VERSION_PAGE);

			EEEnabled = value.Element ("eeEnabled").ValueOrDefault (false);
			EETapCount = value.Element ("eeTapCount").ValueOrDefault (DefaultEETapCount);

			// Parsed with int.Parse, so a non-numeric entry throws out of this method. Through the
			// IFile path, that turns the whole load into the fallback. The default yields eight
			// values, from 10 to 120.
			TimerPeriods = value.Element ("timerPeriods").ValueOrDefault ("10,15,20,30,45,60,90,120").Split (',').Select (x => int.Parse (x)).ToList ();

			SynopsisDeckViewBufferLimit = value.Element ("synopsisDeckViewBufferLimit").ValueOrDefault (DefaultSynopsisDeckViewBufferLimit);

			// ozTam and segment are null-checked because reading an attribute of a missing element
			// would throw. When the element is present, each missing attribute falls back on its
			// own.
			var ozTamNode = value.Element ("ozTam");
			if (ozTamNode != null) {
				OzTamKey = ozTamNode.Attribute ("key").ValueOrDefault (DefaultOzTamKey);
				OzTAMServerUrl = ozTamNode.Attribute ("server").ValueOrDefault (DefaultOzTAMServer);
			} else {
				OzTamKey = DefaultOzTamKey;
				OzTAMServerUrl = DefaultOzTAMServer;
			}

			var segmentNode = value.Element ("segment");
			if (segmentNode != null) {
				SegmentWriteKey = segmentNode.Attribute ("writeKey").ValueOrDefault (DefaultSegmentWriteKey);
				SegmentServer = segmentNode.Attribute ("server").ValueOrDefault (DefaultSegmentServer);
			} else {
				SegmentWriteKey = DefaultSegmentWriteKey;
				SegmentServer = DefaultSegmentServer;
			}

			// Endpoints are preset to the defaults and overwritten only when contentDiscovery
			// exists. Each call therefore starts from the defaults rather than the previous
			// bundle's values.
			ContentDiscoveryEndpoint = DefaultContentDiscoveryEndpoint;
			ContentDiscoveryEventEndpoint = DefaultContentDiscoveryEventEndpoint;
			var contentDiscoveryNode = value.Element ("contentDiscovery");
			if (contentDiscoveryNode != null) {
				ContentDiscoveryEndpoint = contentDiscoveryNode.Attribute ("searchEndpoint").ValueOrDefault (DefaultContentDiscoveryEndpoint);
				ContentDiscoveryEventEndpoint = contentDiscoveryNode.Attribute ("eventEndpoint").ValueOrDefault (DefaultContentDiscoveryEventEndpoint);
			}

			// Reset to null on every conversion, so an endpoint from an earlier bundle cannot
			// outlive one that lacks apiEndpoints.
			ClientConfigApiEndpoint = null;
			var apiEndpointsNode = value.Element ("apiEndpoints");
			if (apiEndpointsNode != null) {
				ClientConfigApiEndpoint = apiEndpointsNode.Attribute ("clientConfigEndpoint").ValueOrDefault ((string)null);
			}

			// Units are applied during conversion: controlAutoDismissInterval is in milliseconds
			// and nextEpisodeNotificationPeriod is in seconds. A value of 30 for the latter
			// becomes a 30-second TimeSpan.
			var playerNode = value.Element ("player");
			if (playerNode != null) {
				PlayerMaxNumberOfShowItemsToShowAfterCurrentItem = playerNode.Attribute ("MaxNumberOfShowItemsToShowAfterCurrentItem").ValueOrDefault (DefaultPlayerMaxNumberOfShowItemsToShowAfterCurrentItem);
				PlayerYMALUseShowTitle = playerNode.Attribute ("YMALUseShowTitle").ValueOrDefault (DefaultPlayerYMALUseShowTitle);
				GracePeriodInMinutes = playerNode.Attribute ("gracePeriodInMinutes").ValueOrDefault (DefaultGracePeriodInMinutes);
				TimerBufferToCheckEnablingGracePeriodInSeconds = playerNode.Attribute ("timerBufferToCheckEnablingGracePeriodInSeconds").ValueOrDefault (DefaultTimerBufferToCheckEnablingGracePeriodInSeconds);
				PlayerControlAutoDismissInterval = TimeSpan.FromMilliseconds (playerNode.Attribute ("controlAutoDismissInterval").ValueOrDefault (DefaultPlayerControlAutoDismissInterval));
				PlayerNextEpisodeNotificationPeriod = TimeSpan.FromSeconds (playerNode.Attribute ("nextEpisodeNotificationPeriod").ValueOrDefault (DefaultPlayerNextEpisodeNotificationPeriodInSeconds));
			} else {
				PlayerMaxNumberOfShowItemsToShowAfterCurrentItem = DefaultPlayerMaxNumberOfShowItemsToShowAfterCurrentItem;
				PlayerYMALUseShowTitle = DefaultPlayerYMALUseShowTitle;
				GracePeriodInMinutes = DefaultGracePeriodInMinutes;
				TimerBufferToCheckEnablingGracePeriodInSeconds = DefaultTimerBufferToCheckEnablingGracePeriodInSeconds;
				PlayerControlAutoDismissInterval = TimeSpan.FromMilliseconds (DefaultPlayerControlAutoDismissInterval);
				PlayerNextEpisodeNotificationPeriod = TimeSpan.FromSeconds (DefaultPlayerNextEpisodeNotificationPeriodInSeconds);
			}

			// Download attribute names here are mostly capitalised and differ from the camelCase
			// keys the JSON path reads under download. Each source needs its own spelling.
			var downloadNode = value.Element ("download");
			if (downloadNode != null) {
				DownloadFailureRetrySeed = downloadNode.Attribute ("DownloadFailureRetrySeed").ValueOrDefault (DefaultDownloadFailureRetrySeed);
				DownloadSyncPeriod = TimeSpan.FromSeconds (downloadNode.Attribute ("DownloadSyncPeriodInSeconds").ValueOrDefault (DefaultDownloadSyncPeriodInSeconds));
				// Read in minutes. The default 1440 becomes a one-day TimeSpan.
				AutoDeleteFailedDownloadAfterPeriod = TimeSpan.FromMinutes (downloadNode.Attribute ("AutoDeleteFailedDownloadAfterPeriod").ValueOrDefault (DefaultAutoDeleteFailedDownloadAfterMinutes));
				DownloadGraceSafetyPeriod = TimeSpan.FromMilliseconds (downloadNode.Attribute ("DownloadGraceSafetyPeriod").ValueOrDefault (DefaultDownloadGraceSafetyPeriod));
				DownloadErrorCodes = value.Element ("errorCodes").ValueOrDefault (DefaultDownloadErrorCodes).Split (',').ToList ();
				TTLExpiredDownloads = TimeSpan.FromSeconds (downloadNode.Attribute ("TTLExpiredDownloads").ValueOrDefault (DefaultTTLExpiredDownloadsInSeconds));
				DownloadKickStartWaitTime = TimeSpan.FromMilliseconds (downloadNode.Attribute ("downloadKickStartWaitTime").ValueOrDefault (DefaultDownloadKickstartWaitTime));
				DownloadKickStartThrottlePeriod = TimeSpan.FromMilliseconds (downloadNode.Attribute ("downloadKickStartThrottlePeriod").ValueOrDefault (DefaultDownloadKickstartThrottle));
				EnableDownloadKickStart = downloadNode.Attribute ("EnableKickStart").ValueOrDefault (DefaultDownloadKickStartEnabled);
			} else {
				DownloadFailureRetrySeed = DefaultDownloadFailureRetrySeed;
				DownloadSyncPeriod = TimeSpan.FromSeconds (DefaultDownloadSyncPeriodInSeconds);
				AutoDeleteFailedDownloadAfterPeriod = TimeSpan.FromMinutes (DefaultAutoDeleteFailedDownloadAfterMinutes);
				DownloadGraceSafetyPeriod = TimeSpan.FromMilliseconds (DefaultDownloadGraceSafetyPeriod);
				DownloadErrorCodes = DefaultDownloadErrorCodes.Split (',').ToList ();
				TTLExpiredDownloads = TimeSpan.FromSeconds (DefaultTTLExpiredDownloadsInSeconds);
				DownloadKickStartWaitTime = TimeSpan.FromMilliseconds (DefaultDownloadKickstartWaitTime);
				DownloadKickStartThrottlePeriod = TimeSpan.FromMilliseconds (DefaultDownloadKickstartThrottle);
				EnableDownloadKickStart = DefaultDownloadKickStartEnabled;
			}

			// Both cast timeouts are in milliseconds. The defaults give 10 seconds to connect and
			// 15 seconds to load.
			var chromecastNode = value.Element ("chromecast");
			if (chromecastNode != null) {
				ChromecastConnectionTimeout = TimeSpan.FromMilliseconds (chromecastNode.Attribute ("connectionTimeoutInMS").ValueOrDefault (DefaultChromecastConnectionTimeoutInMS));
				ChromecastLoadTimeout = TimeSpan.FromMilliseconds (chromecastNode.Attribute ("loadTimeoutInMS").ValueOrDefault (DefaultChromecastLoadTimeoutInMS));
			} else {
				ChromecastConnectionTimeout = TimeSpan.FromMilliseconds (DefaultChromecastConnectionTimeoutInMS);
				ChromecastLoadTimeout = TimeSpan.FromMilliseconds (DefaultChromecastLoadTimeoutInMS);
			}

			// The watchlist, continueWatching, userCatalog, pushNotification and ota sections use
			// the null-safe attribute chain instead of explicit null checks. A missing section
			// still yields the defaults.
			ConsiderAssetComplete = value.Element ("watchlist").AttributeNullSafe ("considerComplete").ValueOrDefault (CONSIDER_ASSET_COMPLETE);
			WatchlistEnableUI = value.Element ("watchlist").AttributeNullSafe ("enableUI").ValueOrDefault (true);

			ContinueWatchingProgressCompletionIntervalInMS = value.Element ("continueWatching").AttributeNullSafe ("progressCompletionIntervalInMS").ValueOrDefault (DefaultContinueWatchingProgressCompletionIntervalInMS);
			// VOD and live flags come from the vod and live child elements of continueWatching,
			// and each flag falls back independently.
			ContinueWatchingVODReadLocal = value.Element ("continueWatching").ElementNullSafe ("vod").AttributeNullSafe ("readLocal").ValueOrDefault (DefaultContinueWatchingVODReadLocal);
			ContinueWatchingVODWriteLocal = value.Element ("continueWatching").ElementNullSafe ("vod").AttributeNullSafe ("writeLocal").ValueOrDefault (DefaultContinueWatchingVODWriteLocal);
			ContinueWatchingVODReadRemote = value.Element ("continueWatching").ElementNullSafe ("vod").AttributeNullSafe ("readRemote").ValueOrDefault (DefaultContinueWatchingVODReadRemote);
			ContinueWatchingVODWriteRemote = value.Element ("continueWatching").ElementNullSafe ("vod").AttributeNullSafe ("writeRemote").ValueOrDefault (DefaultContinueWatchingVODWriteRemote);
			ContinueWatchingLiveReadLocal = value.Element ("continueWatching").ElementNullSafe ("live").AttributeNullSafe ("readLocal").ValueOrDefault (DefaultContinueWatchingLiveReadLocal);
			ContinueWatchingLiveWriteLocal = value.Element ("continueWatching").ElementNullSafe ("live").AttributeNullSafe ("writeLocal").ValueOrDefault (DefaultContinueWatchingLiveWriteLocal);
			ContinueWatchingLiveReadRemote = value.Element ("continueWatching").ElementNullSafe ("live").AttributeNullSafe ("readRemote").ValueOrDefault (DefaultContinueWatchingLiveReadRemote);
			ContinueWatchingLiveWriteRemote = value.Element ("continueWatching").ElementNullSafe ("live").AttributeNullSafe ("writeRemote").ValueOrDefault (DefaultContinueWatchingLiveWriteRemote);

			ContinueWatchingCatalogName = value.Element ("userCatalog").AttributeNullSafe ("continueWatching-listId").ValueOrDefault (DefaultContinueWatchingCatalogName);
			WatchListCatalogName = value.Element ("userCatalog").AttributeNullSafe ("watchlist-listId").ValueOrDefault (DefaultWatchListCatalogName);
			UserCatalogUpdateSyncTokenIntervalInMS = value.Element ("userCatalog").AttributeNullSafe ("updateSyncTokenIntervalInMS").ValueOrDefault (DefaultUserCatalogUpdateSyncTokenIntervalInMS);
			UserCatalogAPIRequestTimeoutInMS = value.Element ("userCatalog").AttributeNullSafe ("apiRequestTimeoutInMS").ValueOrDefault (DefaultUserCatalogAPIRequestTimeoutInMS);
			UserCatalogSynopsisUITimeoutInMS = value.Element ("userCatalog").AttributeNullSafe ("synopsisUITimeoutInMS").ValueOrDefault (DefaultUserCatalogSynopsisUITimeOutInMS);

			PushNotificationEnabled = value.Element ("pushNotification").AttributeNullSafe ("enabled").ValueOrDefault (DefaultPushNotificationEnabled);
			PushNotificationName = value.Element ("pushNotification").AttributeNullSafe ("name").ValueOrDefault (DefaultPushNotificationName);
			PushNotificationUri = value.Element ("pushNotification").AttributeNullSafe ("uri").ValueOrDefault (DefaultPushNotificationUri);

			OTAInstallTimeoutMS = value.Element ("ota").AttributeNullSafe ("installTimeoutMS").ValueOrDefault (DefaultOTAInstallTimeoutMS);

			return this;
		}

		/// <summary>
		/// Makes the bundle usable without any configuration. It sets UsingFallback, swaps in the
		/// built-in copy strings, empties the menu and resets each scalar setting to its Default
		/// constant. Channels, dialog errors, version and the analytics and deeplinking configs
		/// keep their current values. AppCopyManager must already exist, because the fallback copy
		/// is merged into it rather than assigned.
		/// </summary>
		public ZenvimexSetupBundle WithFallback(){
			UsingFallback = true;

			((IUpdateProperties<IAppCopyManager>)AppCopyManager).UpdateProperties((IAppCopyManager)new AppCopyManager().Convert(XDocument.Parse(FallbackCopy()).Root, null, null, null));
			MenuItems = new System.Collections.ObjectModel.ObservableCollection<MenuItem>();

			#region API + API Convert

			PinChallengeLimit = DefaultPinChallengeLimit;

			SegmentServer = DefaultSegmentServer;
			SegmentWriteKey = DefaultSegmentWriteKey;

			URLElteraLoginPage = URL_ELTERA_LOGIN_PAGE;

			ContentDiscoveryEndpoint = DefaultContentDiscoveryEndpoint;
			ContentDiscoveryEventEndpoint = DefaultContentDiscoveryEventEndpoint;
			ClientConfigApiEndpoint = null;

			GenericDialogPromptTimeout = DefaultDialogTimeout;
			PromotionPlaybackDwellTimeMS = DefaultPromotionPlaybackDwellTimeMS;
			FeedbackPromptTimeout = DefaultDialogTimeout;
			DeviceKickoffPromptTimeout = DefaultDialogTimeout;
			PinResetPromptTimeout = DefaultDialogTimeout;
			PinMessagePromptTimeout = DefaultDialogTimeout;
			PinLockoutTimeout = DefaultPinLockoutTimeout;
			PinChallengeLimit = DefaultPinChallengeLimit;

			PhoneSignUpImageId = DefaultPhoneSignUpImageId;
			TabletSignUpImageId = DefaultTabletSignUpImageId;

			URLCreateUsername = URL_CREATE_USERNAME;
			URLForgotUsername = URL_FORGOT_USERNAME;
			URLForgotPassword = URL_FORGOT_PASSWORD;
			URLLinkAccount = URL_LINK_ACCOUNT;
			URLElteraLoginPage = URL_ELTERA_LOGIN_PAGE;

			RecentSearchesLimit = DefaultRecentSearchesLimit;

			IsDuplicateFilterEnabledWithinSource = DefaultIsDuplicateFilterEnabledWithinSource;
			EPGHours = DefaultEpgHours;
			NoEPGListingsText = EPG_NO_LISTINGS_AVAILABLE;

			URLVersionPage = URL_VERSION_PAGE;
			EEEnabled = false;
			EETapCount = DefaultEETapCount;
			SynopsisDeckViewBufferLimit = DefaultSynopsisDeckViewBufferLimit;

			OzTamKey = DefaultOzTamKey;
			OzTAMServerUrl = DefaultOzTAMServer;

			// Same parsing as the conversions: eight timer periods and three viewed-position
			// fractions.
			TimerPeriods = "10,15,20,30,45,60,90,120".Split (',').Select(x => int.Parse (x)).ToList ();
			SegmentPlayerViewedPositions = DefaultSegmentPlayerPosition.Split (',').Select (x => Double.Parse (x, CultureInfo.InvariantCulture)).ToList ();

			PlayerStillWatchingNoActionTimeout = TimeSpan.FromSeconds (DefaultPlayerStillWatchingNoActionTimeOutInSeconds);
			PlayerMaxNumberOfShowItemsToShowAfterCurrentItem = DefaultPlayerMaxNumberOfShowItemsToShowAfterCurrentItem;
			PlayerYMALUseShowTitle = DefaultPlayerYMALUseShowTitle;

			PlayerStillWatchingTimeout = TimeSpan.FromSeconds (DefaultPlayerStillWatchingTimeOutInSeconds);

			DefaultClassification = ClassificationCategory.General;
			PlayerEndOfAssetShowControlsPeriod = TimeSpan.FromMilliseconds (DefaultPlayerEndOfAssetShowControlsPeriodInMS);
			PlayerMinTimeToShowConnectionSwitching = TimeSpan.FromMilliseconds (DefaultPlayerMinTimeToShowConnectionSwitchingInMS);

			GracePeriodInMinutes = DefaultGracePeriodInMinutes;
			TimerBufferToCheckEnablingGracePeriodInSeconds = DefaultTimerBufferToCheckEnablingGracePeriodInSeconds;

			PlayerControlAutoDismissInterval = TimeSpan.FromMilliseconds (DefaultPlayerControlAutoDismissInterval);

			PlayerNextEpisodeNotificationPeriod = TimeSpan.FromSeconds (DefaultPlayerNextEpisodeNotificationPeriodInSeconds);

			LivePlaybackSeekBuffer = DefaultLivePlaybackSeekBufferInMS;
			VODPlaybackSeekBuffer = DefaultVODPlaybackSeekBufferInMS;

			ChromecastLoadTimeout = TimeSpan.FromMilliseconds(DefaultChromecastLoadTimeoutInMS);
			ChromecastConnectionTimeout = TimeSpan.FromMilliseconds(DefaultChromecastConnectionTimeoutInMS);

			DownloadFailureRetrySeed = DefaultDownloadFailureRetrySeed;
			DownloadSyncPeriod = TimeSpan.FromSeconds (DefaultDownloadSyncPeriodInSeconds);
			AutoDeleteFailedDownloadAfterPeriod = TimeSpan.FromMinutes (DefaultAutoDeleteFailedDownloadAfterMinutes);
			DownloadGracePeriodGuardPeriod = TimeSpan.FromMilliseconds (DefaultDownloadGracePeriodGuardPeriod);
			DownloadGraceSafetyPeriod = TimeSpan.FromMilliseconds (DefaultDownloadGraceSafetyPeriod);
			DownloadErrorCodes = DefaultDownloadErrorCodes.Split (',').ToList ();
			TTLExpiredDownloads = TimeSpan.FromSeconds (DefaultTTLExpiredDownloadsInSeconds);
			DownloadKickStartWaitTime = TimeSpan.FromMilliseconds (DefaultDownloadKickstartWaitTime);
			DownloadKickStartThrottlePeriod = TimeSpan.FromMilliseconds (DefaultDownloadKickstartThrottle);
			EnableDownloadKickStart = DefaultDownloadKickStartEnabled;

			ConsiderAssetComplete = CONSIDER_ASSET_COMPLETE;

			WatchlistEnableUI = true;

			ContinueWatchingProgressCompletionIntervalInMS = DefaultContinueWatchingProgressCompletionIntervalInMS;
			ContinueWatchingVODReadLocal = DefaultContinueWatchingVODReadLocal;
			ContinueWatchingVODWriteLocal = DefaultContinueWatchingVODWriteLocal;
			ContinueWatchingVODReadRemote = DefaultContinueWatchingVODReadRemote;
			ContinueWatchingVODWriteRemote = DefaultContinueWatchingVODWriteRemote;
			ContinueWatchingLiveReadLocal = DefaultContinueWatchingLiveReadLocal;
			ContinueWatchingLiveWriteLocal = DefaultContinueWatchingLiveWriteLocal;
			ContinueWatchingLiveReadRemote = DefaultContinueWatchingLiveReadRemote;
			ContinueWatchingLiveWriteRemote = DefaultContinueWatchingLiveWriteRemote;
			ContinueWatchingCatalogName = DefaultContinueWatchingCatalogName;
			WatchListCatalogName = DefaultWatchListCatalogName;
			UserCatalogUpdateSyncTokenIntervalInMS = DefaultUserCatalogUpdateSyncTokenIntervalInMS;
			UserCatalogAPIRequestTimeoutInMS = DefaultUserCatalogAPIRequestTimeoutInMS;
			UserCatalogSynopsisUITimeoutInMS = DefaultUserCatalogSynopsisUITimeOutInMS;

			PushNotificationEnabled = DefaultPushNotificationEnabled;
			PushNotificationName = DefaultPushNotificationName;
			PushNotificationUri = DefaultPushNotificationUri;

			OTAInstallTimeoutMS = DefaultOTAInstallTimeoutMS;

			MinimumCarouselUpdateInterval = TimeSpan.FromMilliseconds(DefaultMinimumCarouselUpdateIntervalMilliseconds);

			#endregion // API + API Convert

			return this;
		}

		/// <summary>
		/// Setters are protected, so only this type and its subclasses replace these;
		/// UpdateProperties merges into them instead.
		/// </summary>
		public ChannelManager ChannelManager { get; protected set; }

		public List<string> DialogErrors{ get; protected set; }

		/// <summary>
		/// Merges a newer bundle into this one: the base settings first, then the channel manager
		/// and the copy manager. Each manager is adopted by reference when this bundle has none.
		/// Otherwise it is updated in place, so existing references see the new data.
		/// </summary>
		public virtual void UpdateProperties(ZenvimexSetupBundle newBundle){ 
			base.UpdateProperties(newBundle as SetupBundle);

			if (ChannelManager == null) {
				ChannelManager = newBundle.ChannelManager;
			} else {
				ChannelManager.UpdateProperties(newBundle.ChannelManager);
			}
			if(base.AppCopyManager == null){
				base.AppCopyManager = newBundle.AppCopyManager;
			}else{
				((IUpdateProperties<IAppCopyManager>)base.AppCopyManager).UpdateProperties(newBundle.AppCopyManager);
			}
        }

		/// <summary>
		/// Loads FAQ entries for the current service id. It tries the in-memory store under FAQ_
		/// plus the id first, then the source chosen by _isZipBased. Polly retries up to three more
		/// times on XML, JSON or missing-file errors. ExecuteAndCaptureAsync captures the final
		/// outcome, and its Result is null if every attempt failed. An empty stream also gives
		/// null.
		/// </summary>
		public async Task<List<FAQItem>> FetchFAQAsync() {
            var task = await Policy
                .Handle<XmlException>()
				.Or<JsonException>()
                .Or<FileNotFoundException>()
                .RetryAsync(3)
                .ExecuteAndCaptureAsync(async () =>
                {
                    var store = Mvx.Resolve<IMemoryStore>();
					var session = Mvx.Resolve<IZenvimexAuthenticationSession> ();
					string serviceID = session.ServiceTypeIDToFileIdentifier ();
					string faqKey = String.Format("FAQ_{0}", serviceID);

                    Stream stream;
                    if (await store.ContainsKey(faqKey))
                    {
                        stream = await store.RetrieveAsync(faqKey);
                        // Reset the stream pointer back to 0 if we're retrieving it from the store 
						stream.Position = 0;
                    }
                    else
                    {
						if (_isZipBased) {
							// Zip content comes from the extracted strings folder, for example
							// faq.xyz.xml for service id xyz.
							stream = await (await ZenvimexBundleUtils.GetStringsFileAsync (String.Format ("faq.{0}.xml", serviceID))).OpenAsync (PCLStorage.FileAccess.Read);
						} else {

							var specialFoldersService = Mvx.Resolve<ISpecialFoldersService> ();
							var resourcesFolderPath = specialFoldersService.GetOrCreateSpecialFolderPath (SpecialFolderType.Resources);
							var bundleFolder = await FileSystem.Current.GetFolderFromPathAsync (resourcesFolderPath);
							var text = await (await bundleFolder.GetFileAsync ("setup.json")).ReadAllTextAsync ();
							var root = JObject.Parse (text);
							// In setup.json the FAQ sits under the service id's faq key. It is
							// serialised back to text so the same stream-based parsing below can
							// read it.
							var tmp = root [serviceID] ["faq"];
							var jsontext = JsonConvert.SerializeObject(tmp);
							stream = new MemoryStream (jsontext.ToBytes());
						}

						// Caching is skipped on iOS, so there each call reloads from the source.
						if (Mvx.Resolve<IPlatformProperties>().OS != OSEnvironment.iOS)
							{
							await store.StoreAsync(faqKey, stream);
						}

						// We need to set positon back to 0, because we just read the stream to store it in in-memory storage and it's need to be set back to 0 else when we read it later it will not process and result in a timeout.
						stream.Position = 0;

                    }

                    List<FAQItem> returnList = null;
					// The parser is chosen by _isZipBased again, so the stream's format must match
					// how the bundle was loaded. An empty or missing stream returns null rather
					// than an empty list.
					if ((stream != null) && (stream.Length > 0))
					{
						if (_isZipBased) {
							XElement rootElement = XDocument.Load (stream).Root;
							returnList = ConvertFAQItems (rootElement);
						} else {
							
							var root = JToken.Parse(await stream.ReadAsStringAsync());
							returnList = ConvertFAQItems(root);
						}
					}
                    
					return await Task.FromResult(returnList);

                });

            return task.Result;
		}

		/// <summary>
		/// Converts every entry element at any depth with one shared FAQItem converter. Entries
		/// that throw are skipped, so a malformed entry drops out and the rest are returned.
		/// </summary>
		private List<FAQItem> ConvertFAQItems(XElement xElement)
		{
			List<FAQItem> returnList = new List<FAQItem>();

			FAQItem faqItem = new FAQItem();
			foreach (var node in xElement.Descendants("entry"))
			{
				try
				{
					var item = faqItem.Convert(node, typeof(FAQItem), null, null);
					returnList.Add(item);
				}
				catch (Exception )
				{					
					continue;
				}
			}
			return returnList;
		}

		/// <summary>
		/// Converts each direct child of the faq token, skipping any that fail. An empty token
		/// yields an empty list.
		/// </summary>
		private List<FAQItem> ConvertFAQItems(JToken jNode)
		{
			List<FAQItem> returnList = new List<FAQItem>();

			FAQItem faqItem = new FAQItem();
			foreach (var node in jNode.Children())
			{
				try
				{
					var item = faqItem.Convert((JToken)node, typeof(FAQItem), null, null);
					returnList.Add(item);
				}
				catch (Exception )
				{					
					continue;
				}
			}
			return returnList;
		}

		/// <summary>
		/// Same cache-then-source flow as FetchFAQAsync, under the key T&amp;C_ plus the id. The
		/// text comes back as a PhxFormattedText, and the stream is cached on every platform, iOS
		/// included.
		/// </summary>
		public async Task<IFormattedText> FetchTermsConditionsAsync() { 
			var task = await Policy
				.Handle<XmlException>()
				.Or<JsonException>()
				.Or<FileNotFoundException>()
				.RetryAsync(3)
				.ExecuteAndCaptureAsync(async () =>
				{
					var store = Mvx.Resolve<IMemoryStore>();
					var session = Mvx.Resolve<IZenvimexAuthenticationSession> ();
					string serviceID = session.ServiceTypeIDToFileIdentifier ();
					string termsKey = String.Format("T&C_{0}", serviceID);

					Stream stream;
					if (await store.ContainsKey(termsKey))
					{
						stream = await store.RetrieveAsync(termsKey);
						// Reset the stream pointer back to 0 since we're retrieving it from the store 
						stream.Position = 0;
					}
					else
					{
						if (_isZipBased) {
							stream = await (await ZenvimexBundleUtils.GetStringsFileAsync(String.Format("terms.{0}.xml", serviceID))).OpenAsync (PCLStorage.FileAccess.Read);

						} else {

							var specialFoldersService = Mvx.Resolve<ISpecialFoldersService> ();
							var resourcesFolderPath = specialFoldersService.GetOrCreateSpecialFolderPath (SpecialFolderType.Resources);
							var bundleFolder = await FileSystem.Current.GetFolderFromPathAsync (resourcesFolderPath);
							var text = await (await bundleFolder.GetFileAsync ("setup.json")).ReadAllTextAsync ();
							var root = JObject.Parse (text);
							// Serialising a JSON string token wraps it in quotes and escapes its
							// contents. Regex.Unescape turns the escapes back into characters, and
							// the trim then strips the outer quotes. For example, a token holding
							// a, newline, b serialises with quotes and a backslash-n, and comes
							// out as a, a real newline, b. Text that itself starts or ends with a
							// quote loses those quotes too.
							var inputJSON = Regex.Unescape(JsonConvert.SerializeObject(root [serviceID] ["terms"]));
							var cleanedJSON = inputJSON.Trim(new char[]{'\"'});
							stream = new MemoryStream (cleanedJSON.ToBytes());
						}

						await store.StoreAsync(termsKey, stream);
						stream.Position = 0;
					}
					// Returns null when nothing was read; otherwise the whole stream is read into
					// one string.
					if ((stream != null) && (stream.Length > 0))
					{
						return await Task.FromResult(new PhxFormattedText(await stream.ReadAsStringAsync(), true));
					}

					return null;
				});
			return task.Result;
		}

		/// <summary>
		/// Reads settings from a JSON configuration. Copy and errors come from the entry named by
		/// the session's service id, and everything else comes from settings, which must be
		/// present. It marks the bundle as not zip-based and saves the JSON as setup.json for the
		/// Fetch methods. Structural sections keep earlier values when absent, while scalars fall
		/// back to their defaults.
		/// </summary>
		public ZenvimexSetupBundle Convert(JObject value, Type targetType, object parameter, CultureInfo culture){

			_isZipBased = false;

			var session = Mvx.Resolve<IZenvimexAuthenticationSession>();
			string serviceID = session.ServiceTypeIDToFileIdentifier ();

			// The setup.json write is queued on the background dispatcher and not awaited, so this
			// method can return before the file is written. ReplaceExisting overwrites any earlier
			// copy.
			Mvx.Resolve<IPhxBackgroundThreadDispatcher> ().RequestBackgroundThreadAction (async () => { 
				var specialFoldersService = Mvx.Resolve<ISpecialFoldersService> ();
				var resourcesFolderPath = specialFoldersService.GetOrCreateSpecialFolderPath (SpecialFolderType.Resources);
				var bundleFolder = await FileSystem.Current.GetFolderFromPathAsync (resourcesFolderPath);
				var jsonText = JsonConvert.SerializeObject (value);
				await (await bundleFolder.CreateFileAsync ("setup.json", CreationCollisionOption.ReplaceExisting)).WriteAllTextAsync (jsonText);
			});

			var root = value [serviceID];

			var copyNode = root; 
			// The whole service entry, not one of its children, is handed to AppCopyManager.
			AppCopyManager = (IAppCopyManager)new AppCopyManager().Convert(copyNode, typeof(AppCopyManager), null, null);

			var settings = value ["settings"];

			AnalyticsConfigJSON = settings ["logging"];

			// GetNodeAtPath takes dotted paths, so epgHours.hours names the hours key inside
			// epgHours.
			EPGHours = settings.GetNodeAtPath ("epgHours.hours").ValueOrDefault(DefaultEpgHours);

			PinChallengeLimit = settings.GetNodeAtPath ("pinChallengeLimit.value").ValueOrDefault (DefaultPinChallengeLimit);

			SegmentServer = settings.GetNodeAtPath ("segment.server").ValueOrDefault (DefaultSegmentServer);
			SegmentWriteKey = settings.GetNodeAtPath ("segment.writeKey").ValueOrDefault (DefaultSegmentWriteKey);

			URLElteraLoginPage = settings.GetNodeAtPath ("tboxSetup.authUrl").ValueOrDefault (URL_ELTERA_LOGIN_PAGE);

			ContentDiscoveryEndpoint = settings.GetNodeAtPath ("contentDiscovery.searchEndpoint").ValueOrDefault (DefaultContentDiscoveryEndpoint);
			ContentDiscoveryEventEndpoint = settings.GetNodeAtPath ("contentDiscovery.eventEndpoint").ValueOrDefault (DefaultContentDiscoveryEventEndpoint);
			ClientConfigApiEndpoint = settings.GetNodeAtPath ("apiEndpoints.clientConfigEndpoint").ValueOrDefault ((string)null);

			if (settings ["menu"] != null && settings ["menu"] ["menuItems"] != null)
			{
				MenuItems = ConvertMenuItems (settings ["menu"] ["menuItems"]);
			}

			if (value[serviceID] != null && value[serviceID]["error"] != null) {
				var data = value[serviceID]["error"];

				// Only error entries whose display is dialog count. A missing display reads as
				// text and is excluded, and a missing id becomes noId. For example, entries {id
				// E1, display dialog} and {id E2} give the list [E1].
				var dialogErrorNodes = data.Where (x => x["display"] != null && x.GetNodeAtPath("display").ValueOrDefault("text") == "dialog");
				DialogErrors = dialogErrorNodes.Select (x => x.GetNodeAtPath("id").ValueOrDefault("noId")).ToList();
			}

			if (value["channels"] != null)
			{
				// Channels sit at the top level of the JSON, beside settings rather than inside
				// it.
				ChannelManager = (ChannelManager)new ChannelManager().Convert(value["channels"], typeof(ChannelManager), null, null);
			}

			if (settings["version"] != null)
			{
				base.Version = (VersionInfo)new VersionInfo().Convert(settings["version"], typeof(VersionInfo), null, null);
			}

			if (settings["deeplinking"] != null)
			{
				DeeplinkingConfigJSON = settings["deeplinking"];
			}

			// Timeouts are plain top-level keys of settings, with the same defaults as the XML
			// path.
			GenericDialogPromptTimeout = settings.GetNodeAtPath ("genericDialogPromptTimeout").ValueOrDefault (DefaultDialogTimeout);
			PromotionPlaybackDwellTimeMS = settings.GetNodeAtPath ("promotionPlaybackDwellTimeMS").ValueOrDefault (DefaultPromotionPlaybackDwellTimeMS);
			FeedbackPromptTimeout = settings.GetNodeAtPath ("feedbackPromptTimeout").ValueOrDefault (DefaultDialogTimeout);
			DeviceKickoffPromptTimeout = settings.GetNodeAtPath ("deviceKickoffPromptTimeout").ValueOrDefault (DefaultDialogTimeout);
			PinResetPromptTimeout = settings.GetNodeAtPath ("pinResetPromptTimeout").ValueOrDefault (DefaultDialogTimeout);
			PinMessagePromptTimeout = settings.GetNodeAtPath ("pinMessagePromptTimeout").ValueOrDefault (DefaultDialogTimeout);
			PinLockoutTimeout = settings.GetNodeAtPath ("pinLockoutTimeout").ValueOrDefault (DefaultPinLockoutTimeout);
			PinChallengeLimit = settings.GetNodeAtPath ("pinChallengeLimit.value").ValueOrDefault (DefaultPinChallengeLimit);

			PhoneSignUpImageId = settings.GetNodeAtPath ("phoneSignUpImageId").ValueOrDefault (DefaultPhoneSignUpImageId);
			TabletSignUpImageId = settings.GetNodeAtPath ("tabletSignUpImageId").ValueOrDefault (DefaultTabletSignUpImageId);

			URLCreateUsername = settings.GetNodeAtPath ("urlCreateUsername").ValueOrDefault (URL_CREATE_USERNAME);
			URLForgotUsername = settings.GetNodeAtPath ("urlForgotUsername").ValueOrDefault (URL_FORGOT_USERNAME);
			URLForgotPassword = settings.GetNodeAtPath ("urlForgotPassword").ValueOrDefault (URL_FORGOT_PASSWORD);
			URLLinkAccount = settings.GetNodeAtPath ("urlLinkAccount").ValueOrDefault (URL_LINK_ACCOUNT);
			URLElteraLoginPage = settings.GetNodeAtPath ("tboxAuth.authUrl").ValueOrDefault (URL_ELTERA_LOGIN_PAGE);

			RecentSearchesLimit = settings.GetNodeAtPath ("recentSearchesLimit").ValueOrDefault (DefaultRecentSearchesLimit);

			IsDuplicateFilterEnabledWithinSource = settings.GetNodeAtPath ("isDuplicateFilterEnabledWithinSource").ValueOrDefault (DefaultIsDuplicateFilterEnabledWithinSource);
			EPGHours = settings.GetNodeAtPath ("epgHours.hours").ValueOrDefault (DefaultEpgHours);
			NoEPGListingsText = settings.GetNodeAtPath ("noEPGListingsText").ValueOrDefault (EPG_NO_LISTINGS_AVAILABLE);

			// In JSON, device lists and capabilities sit under settings.version. The XML bundle
			// searches for them anywhere in the document.
			var supportedDevicesNode = settings.GetNodeAtPath ("version.supportedDevices");
			var unSupportedDevicesNode = settings.GetNodeAtPath ("version.unsupportedDevices");
			var unSupportedClassesNode = settings.GetNodeAtPath ("version.unsupportedClasses");

			var capabilitiesNode = settings.GetNodeAtPath ("version.capabilities");

			if (capabilitiesNode != null) {
				HDCapable = capabilitiesNode.GetNodeAtPath ("hdCapable").ValueOrDefault(false);
				CCCapable = capabilitiesNode.GetNodeAtPath ("ccCapable").ValueOrDefault(false);
			}

			if (supportedDevicesNode != null) {
				// Entries missing authModel read as the literal default and are filtered out. As
				// in the XML path, the query stays lazy until IsDeviceSupported enumerates it.
				SupportedDevices = supportedDevicesNode.GetNodes ("device[]").Where (x => x.GetNodeAtPath ("authModel").ValueOrDefault ("default") != "default").Select (x => x.GetNodeAtPath ("authModel").ValueOrDefault ("default"));
			}
			if (unSupportedDevicesNode != null) {
				UnSupportedDevices = unSupportedDevicesNode.GetNodes ("device[]").Where (x => x.GetNodeAtPath ("authModel").ValueOrDefault ("default") != "default").Select (x => x.GetNodeAtPath ("authModel").ValueOrDefault ("default"));
			}
			if (unSupportedClassesNode != null) {
				UnSupportedClasses = unSupportedClassesNode.GetNodes ("device[]").Where (x => x.GetNodeAtPath ("class").ValueOrDefault ("default") != "default").Select (x => x.GetNodeAtPath ("class").ValueOrDefault ("default"));
			}
				
			URLVersionPage = settings.GetNodeAtPath ("urlVersion").ValueOrDefault (URL_VERSION_PAGE);

			EEEnabled = settings.GetNodeAtPath ("eeEnabled").ValueOrDefault (false);
			EETapCount = settings.GetNodeAtPath ("eeTapCount").ValueOrDefault (DefaultEETapCount);
			SynopsisDeckViewBufferLimit = settings.GetNodeAtPath ("synopsisDeckViewBufferLimit").ValueOrDefault (DefaultSynopsisDeckViewBufferLimit);

			OzTamKey = settings.GetNodeAtPath ("ozTam.key").ValueOrDefault (DefaultOzTamKey);
			OzTAMServerUrl = settings.GetNodeAtPath ("ozTam.server").ValueOrDefault (DefaultOzTAMServer);

			TimerPeriods = (value.GetNodeAtPath ("timerPeriods").ValueOrDefault ("10,15,20,30,45,60,90,120")).Split (',').Select(x => int.Parse (x)).ToList ();
			SegmentPlayerViewedPositions = (value.GetNodeAtPath ("segment.playerViewedPositions").ValueOrDefault (DefaultSegmentPlayerPosition)).Split (',').Select (x => Double.Parse (x, CultureInfo.InvariantCulture)).ToList ();

			PlayerStillWatchingNoActionTimeout = TimeSpan.FromSeconds(settings.GetNodeAtPath ("player.stillWatchingNoActionTimeout").ValueOrDefault (DefaultPlayerStillWatchingNoActionTimeOutInSeconds));
			PlayerMaxNumberOfShowItemsToShowAfterCurrentItem = settings.GetNodeAtPath ("player.maxNumberOfShowItemsToShowAfterCurrentItem").ValueOrDefault (DefaultPlayerMaxNumberOfShowItemsToShowAfterCurrentItem);
			PlayerYMALUseShowTitle = settings.GetNodeAtPath ("player.ymalUseShowTitle").ValueOrDefault (DefaultPlayerYMALUseShowTitle);

			PlayerStillWatchingTimeout = TimeSpan.FromSeconds(settings.GetNodeAtPath ("player.stillWatchingTimeout").ValueOrDefault (DefaultPlayerStillWatchingTimeOutInSeconds));

			// An empty string is passed on when prefs.defaultClassification is missing, and
			// General is given as the fallback category.
			var classificationString = settings.GetNodeAtPath ("prefs.defaultClassification").ValueOrDefault ("");
			DefaultClassification = classificationString.ToClassificationCategory (ClassificationCategory.General);

			PlayerEndOfAssetShowControlsPeriod = TimeSpan.FromMilliseconds(settings.GetNodeAtPath ("player.endOfAssetShowControlsPeriodInMS").ValueOrDefault (DefaultPlayerEndOfAssetShowControlsPeriodInMS));
			PlayerMinTimeToShowConnectionSwitching = TimeSpan.FromMilliseconds(settings.GetNodeAtPath ("player.minTimeToShowConnectionSwitching").ValueOrDefault (DefaultPlayerMinTimeToShowConnectionSwitchingInMS));

			GracePeriodInMinutes = settings.GetNodeAtPath ("player.gracePeriodInMinutes").ValueOrDefault (DefaultGracePeriodInMinutes);
			TimerBufferToCheckEnablingGracePeriodInSeconds = settings.GetNodeAtPath ("player.timerBufferToCheckEnablingGracePeriodInSeconds").ValueOrDefault(DefaultTimerBufferToCheckEnablingGracePeriodInSeconds);

			PlayerControlAutoDismissInterval = TimeSpan.FromMilliseconds(settings.GetNodeAtPath ("player.controlAutoDismissInterval").ValueOrDefault (DefaultPlayerControlAutoDismissInterval));

			PlayerNextEpisodeNotificationPeriod = TimeSpan.FromSeconds(settings.GetNodeAtPath ("player.nextEpisodeNotificationPeriod").ValueOrDefault (DefaultPlayerNextEpisodeNotificationPeriodInSeconds));

			LivePlaybackSeekBuffer = settings.GetNodeAtPath ("player.livePlaybackSeekBuffer").ValueOrDefault (DefaultLivePlaybackSeekBufferInMS);
			VODPlaybackSeekBuffer = settings.GetNodeAtPath ("player.VODPlaybackSeekBuffer").ValueOrDefault (DefaultVODPlaybackSeekBufferInMS);


			ChromecastLoadTimeout = TimeSpan.FromMilliseconds(settings.GetNodeAtPath ("chromecast.loadTimeoutInMS").ValueOrDefault(DefaultChromecastLoadTimeoutInMS));
			ChromecastConnectionTimeout = TimeSpan.FromMilliseconds(settings.GetNodeAtPath ("chromecast.connectionTimeoutInMS").ValueOrDefault(DefaultChromecastConnectionTimeoutInMS));


			// The raw chromecast token is kept only when present, so a configuration without it
			// leaves the previous token in place.
			if (settings ["chromecast"] != null) {
				ChromecastConfigJSON = settings ["chromecast"];
			}

			// JSON download keys are camelCase under download. Times use the same units as the XML
			// path, and gracePeriodGuardPeriod is also read in milliseconds.
			DownloadFailureRetrySeed = settings.GetNodeAtPath ("download.downloadFailureRetrySeed").ValueOrDefault (DefaultDownloadFailureRetrySeed);
			DownloadSyncPeriod = TimeSpan.FromSeconds (settings.GetNodeAtPath ("download.downloadSyncPeriodInSeconds").ValueOrDefault (DefaultDownloadSyncPeriodInSeconds));
			AutoDeleteFailedDownloadAfterPeriod = TimeSpan.FromMinutes (settings.GetNodeAtPath ("download.autoDeleteFailedDownloadAfterPeriod").ValueOrDefault (DefaultAutoDeleteFailedDownloadAfterMinutes));
			DownloadGracePeriodGuardPeriod = TimeSpan.FromMilliseconds (settings.GetNodeAtPath ("download.gracePeriodGuardPeriod").ValueOrDefault (DefaultDownloadGracePeriodGuardPeriod));
			DownloadGraceSafetyPeriod = TimeSpan.FromMilliseconds (settings.GetNodeAtPath ("download.downloadGraceSafetyPeriod").ValueOrDefault (DefaultDownloadGraceSafetyPeriod));
			DownloadErrorCodes = settings.GetNodeAtPath ("download.errorCodes").ValueOrDefault (DefaultDownloadErrorCodes).Split (',').ToList();
			TTLExpiredDownloads = TimeSpan.FromSeconds (settings.GetNodeAtPath ("download.ttlExpiredDownloadsInSeconds").ValueOrDefault (DefaultTTLExpiredDownloadsInSeconds));
			DownloadKickStartWaitTime = TimeSpan.FromMilliseconds (settings.GetNodeAtPath ("download.kickStartWaitTime").ValueOrDefault (DefaultDownloadKickstartWaitTime));
			DownloadKickStartThrottlePeriod = TimeSpan.FromMilliseconds (settings.GetNodeAtPath ("download.kickStartThrottlePeriod").ValueOrDefault (DefaultDownloadKickstartThrottle));
			EnableDownloadKickStart = settings.GetNodeAtPath ("download.enableKickStart").ValueOrDefault (DefaultDownloadKickStartEnabled);

			ConsiderAssetComplete = settings.GetNodeAtPath ("watchlist.considerComplete").ValueOrDefault (CONSIDER_ASSET_COMPLETE);

			WatchlistEnableUI = settings.GetNodeAtPath ("watchlist.enableUI").ValueOrDefault (true);

			ContinueWatchingProgressCompletionIntervalInMS = settings.GetNodeAtPath ("continueWatching.progressCompletionIntervalInMS").ValueOrDefault (DefaultContinueWatchingProgressCompletionIntervalInMS);
			// When continueWatching is absent, all eight flags are reset to their defaults
			// explicitly. When it is present, each flag still falls back on its own.
			if (settings ["continueWatching"] != null) {
				
				var continueWatching = settings ["continueWatching"];
				ContinueWatchingVODReadLocal = continueWatching.GetNodeAtPath ("vod.readLocal").ValueOrDefault (DefaultContinueWatchingVODReadLocal);
				ContinueWatchingVODWriteLocal = continueWatching.GetNodeAtPath ("vod.writeLocal").ValueOrDefault (DefaultContinueWatchingVODWriteLocal);
				ContinueWatchingVODReadRemote = continueWatching.GetNodeAtPath ("vod.readRemote").ValueOrDefault (DefaultContinueWatchingVODReadRemote);
				ContinueWatchingVODWriteRemote = continueWatching.GetNodeAtPath ("vod.writeRemote").ValueOrDefault (DefaultContinueWatchingVODWriteRemote);
				ContinueWatchingLiveReadLocal = continueWatching.GetNodeAtPath ("live.readLocal").ValueOrDefault (DefaultContinueWatchingLiveReadLocal);
				ContinueWatchingLiveWriteLocal = continueWatching.GetNodeAtPath ("live.writeLocal").ValueOrDefault (DefaultContinueWatchingLiveWriteLocal);
				ContinueWatchingLiveReadRemote = continueWatching.GetNodeAtPath ("live.readRemote").ValueOrDefault (DefaultContinueWatchingLiveReadRemote);
				ContinueWatchingLiveWriteRemote = continueWatching.GetNodeAtPath ("live.writeRemote").ValueOrDefault (DefaultContinueWatchingLiveWriteRemote);
			} else {
				ContinueWatchingVODReadLocal = DefaultContinueWatchingVODReadLocal;
				ContinueWatchingVODWriteLocal = DefaultContinueWatchingVODWriteLocal;
				ContinueWatchingVODReadRemote = DefaultContinueWatchingVODReadRemote;
				ContinueWatchingVODWriteRemote = DefaultContinueWatchingVODWriteRemote;
				ContinueWatchingLiveReadLocal = DefaultContinueWatchingLiveReadLocal;
				ContinueWatchingLiveWriteLocal = DefaultContinueWatchingLiveWriteLocal;
				ContinueWatchingLiveReadRemote = DefaultContinueWatchingLiveReadRemote;
				ContinueWatchingLiveWriteRemote = DefaultContinueWatchingLiveWriteRemote;
			}
				
			ContinueWatchingCatalogName = settings.GetNodeAtPath ("userCatalog.continueWatching-listId").ValueOrDefault (DefaultContinueWatchingCatalogName);
			WatchListCatalogName = settings.GetNodeAtPath ("userCatalog.watchlist-listId").ValueOrDefault (DefaultWatchListCatalogName);
			UserCatalogUpdateSyncTokenIntervalInMS = settings.GetNodeAtPath ("userCatalog.updateSyncTokenIntervalInMS").ValueOrDefault (DefaultUserCatalogUpdateSyncTokenIntervalInMS);
			UserCatalogAPIRequestTimeoutInMS = settings.GetNodeAtPath ("userCatalog.apiRequestTimeoutInMS").ValueOrDefault (DefaultUserCatalogAPIRequestTimeoutInMS);
			UserCatalogSynopsisUITimeoutInMS = settings.GetNodeAtPath ("userCatalog.synopsisUITimeoutInMS").ValueOrDefault (DefaultUserCatalogSynopsisUITimeOutInMS);

			PushNotificationEnabled = settings.GetNodeAtPath ("pushNotification.enabled").ValueOrDefault (DefaultPushNotificationEnabled);
			PushNotificationName = settings.GetNodeAtPath ("pushNotification.name").ValueOrDefault (DefaultPushNotificationName);
			PushNotificationUri = settings.GetNodeAtPath ("pushNotification.uri").ValueOrDefault (DefaultPushNotificationUri);

			OTAInstallTimeoutMS = settings.GetNodeAtPath ("ota.installTimeoutMS").ValueOrDefault (DefaultOTAInstallTimeoutMS);

			// The minimum carousel interval is read in milliseconds and is 200 ms when unset.
			MinimumCarouselUpdateInterval = TimeSpan.FromMilliseconds(settings.GetNodeAtPath ("carousel.minimumUpdateIntervalInMilliseconds").ValueOrDefault (DefaultMinimumCarouselUpdateIntervalMilliseconds));
            return this;
		}
	}
}
