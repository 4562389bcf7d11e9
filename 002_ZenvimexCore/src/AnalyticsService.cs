using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Diagnostics;
using System.Threading.Tasks;

using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;

using Zenvimex.API;
using Phoenix.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Segment;
using Newtonsoft.Json.Linq;


namespace Zenvimex.Core
{
    /// <summary>
    /// The analytics service:
    /// 
    /// The analytics service subscribes to the stream of AnalyticsMessage objects sent through the messenger.
    /// Each message is converted into a JSON friendly dictionary of event data (page state, asset, player,
    /// search, application and watchlist information) and handed to the nested <see cref="AnalyticsLoggingService"/>,
    /// which processes it against the configured event signatures.  The segment connection is set up from the
    /// write key and server held in the setup bundle.
    /// </summary>
    public partial class AnalyticsService : IAnalyticsService
    {
        private readonly IMvxMessenger _messageHub;
        private MvxSubscriptionToken _subscribeToken;
        private AnalyticsLoggingService _loggingService;
        private ChannelManager _channelManager;
        private AnalyticsPageModel _pageModel;
        private IPhxMemoryProfiler _memoryProfiler;
        private string _lastTabId;
        private readonly object _queueLock = new object ();
        private Task _queueTail = Task.FromResult (true);

        public AnalyticsService (IMvxMessenger messageHub)
        {
            _pageModel       = new AnalyticsPageModel ();
            _messageHub      = messageHub;
            _subscribeToken  = _messageHub.Subscribe<AnalyticsMessage>(HandleAnalyticsMessage);
            _loggingService  = new AnalyticsLoggingService ();
            _memoryProfiler  = Mvx.Resolve<IPhxMemoryProfiler>();

            // Sets up the analytics segment on a separate Task. The write key passed here is replaced
            // by the one from the setup bundle once the bundle has been fetched.
            setSegmentData ("YOUR_SEGMENT_WRITE_KEY", "api.segment.io", false);
        }

        /// <summary>
        /// Sets the page model.
        /// </summary>
        /// <param name="pageModel">Page model.</param>
        public void SetPageModel (AnalyticsPageModel pageModel)
        {
            _pageModel = pageModel;
        }

        /// <summary>
        /// Analytics messages should be converted into an analytics friendly schema before being sent across the segment
        /// webservice.   
        /// </summary>
        /// <param name="message">Message.</param>
        private void HandleAnalyticsMessage(AnalyticsMessage message)
        {
            // In low memory set top mode the memory profile is initialised once the tour or the home page is loaded.
            if (_memoryProfiler.GetMemoryProfile() == MemoryProfile.LowMemorySetTop) {
                // && binds tighter than ||, so this matches LoadLink events for either the tour or
                // the home URL.
                if (message.EventId == "LoadLink" && message.NavAnalyticsUrl == "login/tour" ||
                    message.EventId == "LoadLink" && message.NavAnalyticsUrl == "home/") {
                    _memoryProfiler.InitialiseProfile ();
                }
            }

            // Processing runs in the background, one message at a time and in arrival order, so
            // _pageModel and _channelManager are used by one task at a time.
            lock (_queueLock) _queueTail = _queueTail.ContinueWith(async _ =>
            {
                try {
                // Ensure that all outgoing JSON objects are serialised with string 
                // representation of their enums instead of numbers.
                JsonConvert.DefaultSettings = () =>
                { 
                    var res = new JsonSerializerSettings();
                    res.Converters.Add (new StringEnumConverter { CamelCaseText = true });
                    return res;
                };
                
                // The channel manager is fetched lazily from the setup bundle. Asset events rely
                // on it in ConvertMessageToEventData.
                if (_channelManager == null)
                {
                    var bundle = (IZenvimexSetupBundle)await Mvx.Resolve<IZenvimexAPIService>().FetchSetupBundleAsync();
                    _channelManager = bundle.ChannelManager;
                }

                bool currentTab;
                bool pageEvent;
                var eventData = ConvertMessageToEventData(message, out currentTab, out pageEvent);

                // Null means the event was deliberately dropped, as with VOD content that has an
                // empty channel ID.
                if (eventData != null)
                {
                    // A page or tab change is logged as an extra LoadTab event before the original
                    // event, using the same data.
                    if (pageEvent) {
                        await _loggingService.logEventAsync ("LoadTab", eventData);
                    } else if (currentTab) {
                        await _loggingService.logEventAsync ("LoadTab", eventData);
                    }
                    await _loggingService.logEventAsync(message.EventId, eventData);
                }
                    
                } catch (Exception) {
                    // Intentionally do not handle the exception(s) - we don't want the user to be aware if analytics
                    // are not enabled.
                }
			}, TaskScheduler.Default).Unwrap();
        }

        /// <summary>
        /// Sets up the segment connection with the write key and server from the setup bundle.
        /// </summary>
        /// <param name="reportSuiteWriteKey">Report suite write key.</param>
        public void setSegmentData (string reportSuiteWriteKey, string trackingServer, bool useSwitchProxy)
		{
			Task.Run(async () => {
				// Whatever key is passed in is overwritten by the bundle's key before use, so only
				// the useSwitchProxy argument has an effect.
				var bundle = (IZenvimexSetupBundle)await Mvx.Resolve <IZenvimexAPIService>().FetchSetupBundleAsync();

                var config = new Config();
				config.SetSSL(true);
				config.SetAsync(true);
                config.SetUseSP(useSwitchProxy);
                
                reportSuiteWriteKey = bundle.SegmentWriteKey;      
				config.SetHost (bundle.SegmentServer);
				Analytics.Initialize(reportSuiteWriteKey, config);
			});
		}
        
        /// <summary>
        /// Setups the with XML config.
        /// </summary>
        /// <param name="config">Config.</param>
        public void SetupWithXMLConfig(XElement config)
        {
            _loggingService.SetupEventSignatures (config);
        }

        /// <summary>
        /// Setups the with JS on config.
        /// </summary>
        /// <param name="config">Config.</param>
        public void SetupWithJSONConfig(JToken config)
        {
            _loggingService.SetupEventSignatures (config);
        }

        /// <summary>
        /// Convert a Phoenix <see cref="AnalyticsMessage"/> object to a suitable <see cref="Dictionary{TKey,
        /// TValue}"/> which is JSON serialisable for some analytics backend.
        /// </summary>
        private Dictionary<string, object> ConvertMessageToEventData(AnalyticsMessage m, out bool tabEvent, out bool pageEvent)
        {
            var eventData = new Dictionary<string, object>() { };

            // The page state must be updated first, so the tab and page ids below describe this
            // event's page.
            _pageModel.UpdatePageState (m, out tabEvent, out pageEvent);
            eventData ["tabId"]        = _pageModel.State.CurrentTabId();
            eventData ["shortPageId"]  = _pageModel.State.ShortPageId();
            eventData ["longPageId"]   = _pageModel.State.LongPageID();
            var utcTime = DateTime.UtcNow;
            eventData ["utcNow"]       = utcTime.ToString("O"); 
            // The same instant in two formats: UTC round-trip, and UTC with millisecond precision
            // and a Z suffix.
            eventData ["eventTime"]    = utcTime.ToString("yyyy-MM-dd'T'HH:mm:ss.fffZ"); // Time is set to GMT.
            eventData ["localNow"]     = DateTime.Now.ToString("O");
            eventData ["errorNum"]     = m.ErrorCode;
            eventData ["errorMessage"] = m.ErrorString;
            if (m.NavRequest != null) {
                eventData ["navLink"] = m.NavRequest.Path;
            }
            // Analytics info pertaining to the asset object.
            if (m.Asset != null)
            {
                eventData ["siteID"]         = m.Asset.SiteId;
                var channel = _channelManager.GetChannelForAsset (m.Asset);
                if (channel != null) {
                    eventData ["channelCode"]    = channel.Code;
                    eventData ["channelID"]      = channel.ChannelId;
                }
                eventData ["rating"]         = m.Asset.Rating.ToClassificationCategory();
                if (m.Asset.Duration > 0)
                {
                    // Duration is in seconds, e.g. 3725 gives "T01:02:05" and 3725. An asset of 24
                    // hours or more gives "T1.00:00:00" in the "c" format.
                    var date = new TimeSpan (0, 0, m.Asset.Duration);
                    var duration = "T" + date.ToString("c");
                    eventData ["durationISO8601Fmt"] = duration;
                    eventData ["duration"] = (int)date.TotalSeconds;
                }
                if (m.Asset.isLiveEvent) {
                    eventData ["propLinearAssetID"] = m.Asset.ProgramId.ValueOrDefault("NO VALUE");
                    eventData ["propVodAssetID"]    = "NOTASSET";
                    eventData ["assetID"]           = "NOTASSET";
                    eventData ["onNumber"]          = "NOTVOD";
                }
                else {
                    eventData ["propLinearAssetID"] = "NO VALUE";
                    eventData ["propVodAssetID"]    = m.Asset.ProgramId.ValueOrDefault("NOTASSET");
                    eventData ["assetID"]           = m.Asset.ONNumber;
                    eventData ["onNumber"]          = m.Asset.ONNumber.ValueOrDefault ("NO VALUE");
                }
                // pseudoEventId and eventID always hold the same value.
                eventData ["pseudoEventId"] = m.Asset.isLiveEvent ? (m.Asset.EventId.ValueOrDefault ("NOTEVENT")) :  (m.Asset.PseudoEventId.ValueOrDefault("NOTASSET"));
                eventData ["eventID"]       = m.Asset.isLiveEvent ? (m.Asset.EventId.ValueOrDefault ("NOTEVENT")) :  (m.Asset.PseudoEventId.ValueOrDefault("NOTASSET"));
                eventData ["seriesNumber"]  = m.Asset.SeasonNumber;
                eventData ["episodeNumber"] = m.Asset.EpisodeNumber;
                eventData ["genre"]         = m.Asset.ReportingGenre;
                eventData ["subGenre"]      = m.Asset.ReportingSubGenre ?? m.Asset.ReportingGenre;
                if (m.Asset.StartsAt != DateTime.MinValue) {
                    eventData ["start"]     = m.Asset.StartsAt.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss");
                }
                else {
                    eventData ["start"]     = "NOTEVENT";
                }
                eventData ["title"]         = m.Asset.Title;
                eventData ["record"]        = "true";
                eventData ["showID"]        = string.IsNullOrEmpty(m.Asset.ShowId) ? "NO VALUE" : m.Asset.ShowId;
                // Built even when ShowId is empty, e.g. ShowId "X12", season 3, episode 4 gives
                // seriesID "X12S3" and episodeID "X12S3E4".
                eventData ["seriesID"]      = m.Asset.ShowId + "S" + m.Asset.SeasonNumber;
                eventData ["episodeID"]     = m.Asset.ShowId + "S" + m.Asset.SeasonNumber + "E" + m.Asset.EpisodeNumber;
                eventData ["programmeId"]   = m.Asset.ProgramId;
                eventData ["episodeName"]   = m.Asset.ContentType == ContentItemType.MOVIE ? m.Asset.Title : m.Asset.EpisodeTitle;
                eventData ["mediaCategory"] = m.Asset.ContentType == ContentItemType.MOVIE ? "MOVIE" : "TV";             
                ///////////////////////////////Player Data
                if (m.PlayerProperties != null) { 
                    eventData ["mediaName"]     = m.Asset.Title;
                    // A string here, but the player section below replaces it with an integer
                    // number of seconds.
                    eventData ["mediaLength"]   = "T" + new TimeSpan(0,0,m.Asset.Duration).ToString("c");
                    eventData ["contentType"]   = m.Asset.isLiveEvent ? "LIVE" : "VOD";
                    eventData ["playerName"]    = string.Format("{0}{1}", 
                                                                Mvx.Resolve<IApplicationProperties>().ReportableProductName.ToTitleCase(),
                                                                m.Asset.isLiveEvent ? "LIVE" : "VOD"); 
                    // Events for VOD content with an empty channel ID are not logged.
                    if (eventData.ContainsKey("channelID") && eventData["channelID"] as string == "" && (string)eventData["contentType"] == "VOD") {
                        return null;
                    }
                }
            }
            // Finally add the fields required by the analytics backend
            // for the media player instance in use.
            if (m.PlayerProperties != null) {
                eventData ["playerAdType"]   = m.PlayerProperties.BehaviourState.ToString();
                var contentDuration = m.PlayerProperties.Duration.TotalSeconds;
                var contentCurrent = m.PlayerProperties.Completion;
                // We're playing a linear event, take duration and completion
                // from the asset instead.
                if (m.Asset != null && m.Asset.isLiveEvent) {
                    if (m.Asset.StartsAt == DateTime.MinValue) {
                        // This changes the asset stored in the message itself, so later messages
                        // that share the asset see the filled-in start time.
                        m.Asset.StartsAt = m.PlayerProperties.PlaybackStartTime;
                    }
                    contentDuration = Math.Round(new TimeSpan (0, 0, m.Asset.Duration).TotalSeconds);
                    contentCurrent = m.PlayerProperties.AssetCompletion;
                }
                if (!double.IsNaN(contentCurrent)) {
                    // Offset in seconds, e.g. 1800 s at completion 0.25 gives 450. NaN completion
                    // leaves the key out.
                    eventData ["mediaOffset"] = Convert.ToInt32(contentDuration * contentCurrent);
                }
                var duration         = TimeSpan.FromSeconds(contentDuration);
                var durationInString = "T" + duration.ToString ("c");
                // Replaces the asset-based duration with the one actually used for playback, which
                // for live events is the asset's scheduled length.
                eventData ["durationISO8601Fmt"] = durationInString;
                eventData ["mediaLength"]   = Convert.ToInt32(contentDuration); ;
                //The first case is an AD.
                if (m.PlayerProperties.BehaviourState == PlayerBehaviourState.AdActive ||
                    m.PlayerProperties.BehaviourState == PlayerBehaviourState.AdFingerprintOpen) {
                    eventData ["mediaOpenTime"] = m.PlayerProperties.AdPlayerOpenTime.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss");
                }
                else {
                    eventData ["mediaOpenTime"] = m.PlayerProperties.PlaybackOpenTime.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss");
                }
                eventData ["sessionID"]      = m.PlayerProperties.PlaybackSessionID;
                eventData ["playerType"]     = m.PlayerProperties.PlayerType;
                eventData ["mediaTimeplayed"] = (int)(Math.Round(m.PlayerProperties.TotalTimeSpentPlaying.TotalSeconds));
                if (m.EventId == "PlayerViewedPercent") {
                    // The "##" format gives an empty string for 0%. Other events clamp completion
                    // to 0..1, e.g. 1.2 gives "100".
                    eventData ["mediaPercent"] = (m.PlayerProperties.Completion * 100.0).ToString ("##");
                } else if (!double.IsNaN(contentCurrent)) {
                    eventData ["mediaPercent"] = Convert.ToInt32(Math.Max(Math.Min(contentCurrent,1),0) * 100).ToString();
                }
                eventData ["resolution"]     = m.PlayerProperties.StreamResolution.ValueOrDefault ("SD");
                eventData ["deliveryMethod"] = m.PlayerProperties.DeliveryMethod;
                eventData ["eventFirstTime"] = "true";
                int bitrate = 0;
                if (int.TryParse(m.PlayerProperties.CurrentBitrate,out bitrate)) {
                    eventData ["bitrate"]        = bitrate;
                }
                // Only on PlayerStreamStart we want to log the "startupTime" field.
                if (m.EventId == "PlayerStreamStart") {
                    eventData ["startupTime"] = (int)m.PlayerProperties.TimeToStart.TotalMilliseconds;
                }
                if (m.EventId == "PlayerTick") {
                    eventData ["bufferingTime"] = m.PlayerProperties.TimeSpentBuffering.TotalMilliseconds.ToString();
                    eventData ["pausedTime"]    = m.PlayerProperties.TimeSpentPaused.TotalMilliseconds.ToString();
                    eventData ["playingTime"]   = m.PlayerProperties.TickTimeSpentPlaying.TotalMilliseconds.ToString();
                }
                if (m.EventId == "PlayerLicenseAquired") {
                    eventData ["licenseAquireTime"] = (int)m.PlayerProperties.TimeToLicenceAquire.TotalMilliseconds;
                }
                eventData ["streamType"] = m.PlayerProperties.StreamType;
                eventData ["captionsActive"] = m.PlayerProperties.ClosedCaptionsActive.ToString();
                // Duplicates are removed and the targets sorted, so the joined string is stable,
                // e.g. {"b","a","b"} gives "a|b".
                var eventIDs = new List<string>(new HashSet<string>(m.PlayerProperties.ExternalTargets ?? new List<string>()));
                eventIDs.Sort();
                eventData["externalTargets"] = String.Join("|", eventIDs);
            }
            ////////////////////////////////////Search Data
            if (m.SearchProperties != null) {
                eventData ["term"]          = m.SearchProperties.Term;
                eventData ["category"]      = m.SearchProperties.Category;
            }
            ///////////////////////////////////Application Data
            if (m.ApplicationSnapshot != null) {
                if (!m.ApplicationSnapshot.MainThreadTrace.IsNullOrEmpty ()) {
                    eventData ["ast"] = string.Join ("\n", m.ApplicationSnapshot.MainThreadTrace);
                }
                if (!m.ApplicationSnapshot.DiagnosticInfo.IsNullOrEmpty ()) {
                    eventData ["adl"] = string.Join ("\n", m.ApplicationSnapshot.DiagnosticInfo);
                }
            }
            /////////////////////////////////Watchlist Data
            if (m.WatchlistSnapshot != null) {
                // Any action other than Add is reported as DELETE.
                eventData ["watchlistAction"]   = m.WatchlistSnapshot.Action == WatchlistAction.Add ? "ADD" : "DELETE";
                // Watchlist values overwrite the asset's showID, title and mediaName when both are
                // present.
                eventData ["showID"]            = m.WatchlistSnapshot.ShowId;
                eventData ["title"]             = m.WatchlistSnapshot.Title;
                eventData ["mediaName"]         = m.WatchlistSnapshot.Title;
            }

            return eventData;
        }

        /// <summary>
        /// The nested analytics implementation.
        /// </summary>
        public class AnalyticsLoggingService
        {
            public EventSignatureFactory _signatureFactory;
            private readonly IApplicationSettings _appSettings;
            private readonly IApplicationProperties _appProperties;

            public AnalyticsLoggingService()
            {
                _appSettings = Mvx.Resolve<IApplicationSettings> ();
                _appProperties = Mvx.Resolve<IApplicationProperties> ();
                _signatureFactory = new EventSignatureFactory();
            }

            /// <summary>
            /// Setups the event signatures.
            /// </summary>
            /// <param name="json">Json.</param>
            public void SetupEventSignatures(JToken json)
            {
                // Default signatures are created first, so they stay in place even if the
                // configuration below fails to parse.
                _signatureFactory.CreateDefaultSignatures();
                var stopwatch = new Stopwatch ();
                stopwatch.Start ();
                try
                {
                    SwitchEventSignature.SWITCH_URL_POST = json.GetNodeAtPath ("usePost").ValueOrDefault(true);
                    SwitchEventSignature.SWITCH_URL_BASE = json.GetNodeAtPath ("baseUrl").ValueOrDefault("");
                    SwitchEventSignature.SWITCH_API_KEY = json.GetNodeAtPath ("apikey").ValueOrDefault ("");

                    var configuration = json ["configuration"]; 
                    if (configuration != null)
                    {     
                        var commonParams = configuration ["commonParameters"];
                        // If "configuration" has no "events" node, the loop throws and the empty
                        // catch leaves only the default signatures.
                        foreach (var eventElem in configuration ["events"]) 
                        {
                            _signatureFactory.AddSwitchSignature (eventElem, commonParams, true);
                        }
                    }
                }
                catch (Exception)
                {
                }

                // Applied even when parsing fails, so every registered signature stays enabled.
                _signatureFactory.SetInclusionFilter ("allevents");
                stopwatch.Stop ();
                return;

            }


            public void SetupEventSignatures(XElement xml)
            {
                _signatureFactory.CreateDefaultSignatures();

                var stopwatch = new Stopwatch ();
                stopwatch.Start ();
                try
                {
                    var parent = xml;
                    if (parent != null)
                    {
                        foreach (var elem in parent.Elements())
                        {
                            switch (elem.Name.ToString())
                            {
                                case "baseURL":
                                    SwitchEventSignature.SWITCH_URL_POST = elem.AttributeNullSafe ("usePost").ValueOrDefault (true);
                                    SwitchEventSignature.SWITCH_URL_BASE = elem.Value;
                                    break;
                                case "event":
                                    _signatureFactory.AddSwitchSignature (elem, true);
                                    break;
                                case "apikey":
                                    SwitchEventSignature.SWITCH_API_KEY = elem.Value;
                                    break;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }

                _signatureFactory.SetInclusionFilter ("allevents");
                stopwatch.Stop (); 
                return;

            }

            /// <summary>
            /// Logs an analytics event.  On startup an Install or Upgrade event is logged when applicable,
            /// and DayUsed / MonthUsed events are logged when the day or month of use has changed.  The site
            /// information is added before the event is processed by the event signatures, with PlayerOpen
            /// and PlayerClose marking the start and end of playback.
            /// </summary>
            /// <returns>The async.</returns>
            /// <param name="eventType">Event type.</param>
            /// <param name="eventData">Data.</param>
            public async Task logEventAsync(string eventType, Dictionary<string, object> eventData)
            {
                var data = new Dictionary<string, object>(eventData ?? new Dictionary<string,object>());

                switch (eventType) {
                case "Startup":
                    // An Install event is logged only when launch time is within one second of the
                    // first run, i.e. on the very first launch.
                    if (Math.Abs((_appSettings.LaunchTime.ToUniversalTime () - _appSettings.FirstRun.ToUniversalTime ()).TotalSeconds) < 1) {
                        await logEventAsync ("Install", data);
                    }
                    // Upgrade is reported only when a previous version was recorded. The version
                    // is then saved, so it is reported once per upgrade.
                    if (_appSettings.LastInstalledVersion != null 
                        && !string.IsNullOrEmpty (_appSettings.LastInstalledVersion) &&
                        _appSettings.LastInstalledVersion != _appProperties.Version) {
                        await logEventAsync ("Upgrade", data);
                    }
                    _appSettings.LastInstalledVersion = _appProperties.Version;
                    await _appSettings.PersistAsync();
                    break;
                default:
                    break;
                }

                // The date is saved before the recursive DayUsed call, which stops that call from
                // logging DayUsed again.
                if (_appSettings.LastDayUsed == DateTime.MinValue || _appSettings.LastDayUsed.Date != DateTime.Now.Date)
                {
                    // Compares only the month number, so the same month a year later does not
                    // count as a change. The first ever use, with MinValue, counts as a change
                    // unless it is January.
                    bool monthChanged = _appSettings.LastDayUsed.Date.Month != DateTime.Now.Date.Month;
                    _appSettings.LastDayUsed = DateTime.Now;
                    await _appSettings.PersistAsync();
                    await logEventAsync("DayUsed", data);
                    if (monthChanged)
                    {
                        await logEventAsync("MonthUsed", data);
                    }
                }

                // We need to push on the site information 
                if (!data.ContainsKey("siteID")) {
                    data.Add("siteID", _appProperties.VODSiteID);
                }
                // PlayerOpen and PlayerClose mark the start and end of playback for the event
                // signatures.
                bool signalStart =
                    eventType == "PlayerOpen";
                bool signalEnd = 
                    eventType == "PlayerClose";
                _signatureFactory.ProcessEvent(eventType, data, signalStart, signalEnd);

            }
        }
    }
}
