/*
 * Read-only setup configuration: a channel manager, dialog errors, async FAQ and terms fetches,
 * and feature config given as XML or JSON. The other members are tunables: prompt and pin timeouts
 * and limits, search and EPG limits, account URLs, analytics keys and positions, player timings,
 * download retry, sync, expiry and kick-start settings, cast timeouts, continue-watching switches,
 * user catalog names and intervals, push notification settings and service endpoints.
 */
using Newtonsoft.Json.Linq;
using Phoenix.Core;
using System.Collections.Generic;
using System;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Zenvimex.Core
{
	public interface IZenvimexSetupBundle : ISetupBundle
	{
		ChannelManager ChannelManager { get; }

		List<string> DialogErrors { get; }

		Task<List<FAQItem>> FetchFAQAsync();

		Task<IFormattedText> FetchTermsConditionsAsync();

		/// <summary>
		/// Analytics and deeplinking config each come both as an XElement and as a JToken; cast
		/// config comes only as a JToken.
		/// </summary>
		XElement AnalyticsConfig { get; }

		JToken AnalyticsConfigJSON { get; }

		XElement DeeplinkingConfig { get; }

		JToken DeeplinkingConfigJSON { get; }

		JToken ChromecastConfigJSON { get; }

		int SynopsisDeckViewBufferLimit { get; }

		int GenericDialogPromptTimeout { get; }

		int PromotionPlaybackDwellTimeMS { get; }

		int FeedbackPromptTimeout { get; }

		int DeviceKickoffPromptTimeout { get; }

		int PinResetPromptTimeout { get; }

		int PinMessagePromptTimeout { get; }

		int PinLockoutTimeout { get; }

		int PinChallengeLimit { get; }

		int RecentSearchesLimit { get; }

		string PhoneSignUpImageId { get; }

		string TabletSignUpImageId { get; }

		List<int> TimerPeriods { get; }

		bool IsDuplicateFilterEnabledWithinSource { get; }

		int EPGHours { get; }

		string URLCreateUsername { get; }

		string URLForgotUsername { get; }

		string URLForgotPassword { get; }

		string URLLinkAccount { get; }

		string URLElteraLoginPage { get; }

		double ConsiderAssetComplete { get; }

		string OzTamKey { get; }

		string OzTAMServerUrl { get; }

		string SegmentWriteKey { get; }

		string SegmentServer { get; }

		List<double> SegmentPlayerViewedPositions { get; }

		int PlayerMaxNumberOfShowItemsToShowAfterCurrentItem { get; }

		bool PlayerYMALUseShowTitle { get; }

		TimeSpan PlayerStillWatchingTimeout { get; }

		TimeSpan PlayerEndOfAssetShowControlsPeriod { get; }

		TimeSpan PlayerMinTimeToShowConnectionSwitching { get; }

		TimeSpan PlayerStillWatchingNoActionTimeout { get; }

		TimeSpan PlayerControlAutoDismissInterval { get; }

		TimeSpan PlayerNextEpisodeNotificationPeriod { get; }

		/// <summary>
		/// Both seek buffers are plain ints with no unit in their names.
		/// </summary>
		int LivePlaybackSeekBuffer { get; }

		int VODPlaybackSeekBuffer { get; }

		int DownloadFailureRetrySeed { get; }

		TimeSpan DownloadSyncPeriod { get; }

		TimeSpan AutoDeleteFailedDownloadAfterPeriod { get; }

		/// <summary>
		/// Has the same name and TimeSpan type as IDownloadManager.DownloadGraceSafetyPeriod.
		/// </summary>
		TimeSpan DownloadGraceSafetyPeriod { get; }

		/// <summary>
		/// A string list whose elements have the same type as IDownloadItem.DownloadErrorCode.
		/// </summary>
		List<string> DownloadErrorCodes { get; }

		TimeSpan TTLExpiredDownloads { get; }

		TimeSpan DownloadKickStartThrottlePeriod { get; }

		TimeSpan DownloadKickStartWaitTime { get; }

		bool EnableDownloadKickStart { get; }

		TimeSpan ChromecastConnectionTimeout { get; }

		TimeSpan ChromecastLoadTimeout { get; }

		TimeSpan MinimumCarouselUpdateInterval { get; }

		bool IsDeviceSupported { get; }

		/// <summary>
		/// Has the same name and int type as IPlaybackTimerService.GracePeriodInMinutes; the buffer
		/// that follows is in seconds by its name.
		/// </summary>
		int GracePeriodInMinutes { get; }

		int TimerBufferToCheckEnablingGracePeriodInSeconds { get; }

		bool HDCapable { get; }

		bool CCCapable { get; }

		/// <summary>
		/// Unlike the TimeSpan periods above, this and the user catalog intervals below are ints
		/// whose names say milliseconds.
		/// </summary>
		int ContinueWatchingProgressCompletionIntervalInMS { get; }

		/// <summary>
		/// Eight switches, one for each pairing of VOD or live, read or write, and remote or local.
		/// </summary>
		bool ContinueWatchingVODReadRemote { get; }

		bool ContinueWatchingVODWriteRemote { get; }

		bool ContinueWatchingVODReadLocal { get; }

		bool ContinueWatchingVODWriteLocal { get; }

		bool ContinueWatchingLiveReadRemote { get; }

		bool ContinueWatchingLiveWriteRemote { get; }

		bool ContinueWatchingLiveReadLocal { get; }

		bool ContinueWatchingLiveWriteLocal { get; }

		int UserCatalogUpdateSyncTokenIntervalInMS { get; }

		/// <summary>
		/// Catalog names are plain strings, like the catalogName that IUserCatalogService methods
		/// take.
		/// </summary>
		string ContinueWatchingCatalogName { get; }

		string WatchListCatalogName { get; }

		int UserCatalogAPIRequestTimeoutInMS { get; }

        bool WatchlistEnableUI { get; }

        bool PushNotificationEnabled { get; }

        string PushNotificationName { get; }

        string PushNotificationUri { get; }

        int OTAInstallTimeoutMS { get; }

		string ContentDiscoveryEndpoint { get; }

		string ContentDiscoveryEventEndpoint { get; }

		string ClientConfigApiEndpoint { get; }
	}
}
