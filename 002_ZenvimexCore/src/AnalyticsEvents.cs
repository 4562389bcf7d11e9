/*
 * Defines the fixed set of string names used to identify analytics events, grouped by area: app
 * lifecycle, login, navigation, set-top box control, playback, downloads and watchlist. Every
 * value is a public const string, so code that uses one compiles the literal text into itself
 * instead of reading it at run time. A changed value therefore reaches other assemblies only after
 * they are rebuilt. The class holds no state and no behavior beyond these names.
 */
namespace Zenvimex.Core
{
    public sealed class AnalyticsEvents
    {
        /// <summary>
        /// The constructor does nothing, since instances carry no data and every member is reached
        /// through the type name.
        /// </summary>
        public AnalyticsEvents() { }

        /// <summary>
        /// This value is all lowercase and has no EVENT_ prefix, unlike every other name here,
        /// which uses PascalCase text.
        /// </summary>
        public const string ALL = "allevents";

        public const string EVENT_KEEP_ALIVE = "KeepAlive";
        public const string EVENT_SUSPEND = "Suspend";
        /// <summary>
        /// The text sent is "Resume", not a form of the constant's name, so anything that matches
        /// on received event names must look for "Resume".
        /// </summary>
        public const string EVENT_RETURN_FROM_BACKGROUND = "Resume";
        public const string EVENT_POWER_OFF = "PowerOff";

        public const string EVENT_LOGIN_ATTEMPT = "LoginAttempt";
        public const string EVENT_LOGIN_SUCCESS = "LoginSuccess";
        public const string EVENT_LOGIN_FAILURE = "LoginFailure";
        public const string EVENT_LOGOUT = "Logout";

        public const string EVENT_LOGIN_RENEW = "LoginRenew";
        public const string EVENT_RENEW_RESULT = "LoginRenewResult";
        /// <summary>
        /// The value reverses the word order of the constant name, giving "LoadTab" rather than
        /// "TabLoad".
        /// </summary>
        public const string EVENT_TAB_LOAD = "LoadTab";
        public const string EVENT_STARTUP = "Startup";
        public const string EVENT_CATCHUP_CONTENT_LOAD = "CatchupContentLoad";
        public const string EVENT_CATCHUP_CONTENT_SELECTION = "CatchupContentSelection";
        public const string EVENT_LIVE_EPG_VIEW = "LiveEpgView";
        public const string EVENT_LIVE_CHANNEL_CHANGE = "LiveChannelChange";
        public const string EVENT_LIVE_EPG_DETAIL_DIALOG = "LiveEpgDetailDialog";
        public const string EVENT_METADATA_BOX_LAUNCH = "MetadataBoxLaunch";
        public const string EVENT_SEARCH = "Search";
        /// <summary>
        /// The value drops "Launch", so the recorded name is just "SettingsDialog".
        /// </summary>
        public const string EVENT_SETTINGS_DIALOG_LAUNCH = "SettingsDialog";
        public const string EVENT_SETTINGS_STATE_CHANGE = "SettingsStateChange";
        public const string EVENT_SET_TOP_BOX_ACTION = "SetTopBoxAction";
        public const string EVENT_SET_TOP_RECORD = "SetTopRecord";
        public const string EVENT_SET_TOP_CHANGE = "SetTopChange";
        public const string EVENT_SET_TOP_SELECT = "SetTopSelect";
        public const string EVENT_SET_TOP_FAILURE = "SetTopFailure";
        public const string EVENT_ERROR = "Error";

        public const string EVENT_INSTALL = "Install";
        public const string EVENT_UPGRADE = "Upgrade";
        /// <summary>
        /// These two names say "Used" where the constants say "CHANGE", so the values sent are
        /// "DayUsed" and "MonthUsed".
        /// </summary>
        public const string EVENT_DAY_CHANGE = "DayUsed";
        public const string EVENT_MONTH_CHANGE = "MonthUsed";

        //Appcenter analytics
        public const string EVENT_LAUNCH = "ApplicationLaunch";
        public const string EVENT_CRASH = "ApplicationCrash";

        //Player events
        public const string EVENT_PLAYER_OPEN = "PlayerOpen";
        public const string EVENT_PLAYER_STREAM_START = "PlayerStreamStart";
        public const string EVENT_PLAYER_STREAM_END = "PlayerStreamEnd";

        public const string EVENT_PLAYER_PLAY = "PlayerPlay";
        public const string EVENT_PLAYER_STOP = "PlayerStop";
        public const string EVENT_PLAYER_PAUSE = "PlayerPause";
        public const string EVENT_PLAYER_RESUME = "PlayerResume";
        public const string EVENT_PLAYER_PROGRESS = "PlayerProgress";
        public const string EVENT_PLAYER_TICK = "PlayerTick";
        public const string EVENT_BITRATE_CHANGE = "BitrateChange";

        public const string EVENT_PLAYER_CLOSE = "PlayerClose";
        public const string EVENT_PLAYER_LICENSE_AQUIRED = "PlayerLicenseAquired";
        public const string EVENT_PLAYER_LICENSE_AQUIRE_FAILED = "PlayerLicenseAquireFailed";
        /// <summary>
        /// The constant says "CLOSED", but the value uses "Close" and "NoView" as in
        /// "PlayerCloseNoView".
        /// </summary>
        public const string EVENT_PLAYER_CLOSED_NO_VIEW = "PlayerCloseNoView";

        public const string EVENT_PLAYER_ERROR = "PlayerError";
        /// <summary>
        /// The _100 and _XX suffixes exist only in the constant names, and neither value contains a
        /// number.
        /// </summary>
        public const string EVENT_PLAYER_VIEWED_100 = "PlayerViewComplete";
        public const string EVENT_PLAYER_VIEWED_XX = "PlayerViewedPercent";

        public const string EVENT_PLAYER_AD_START = "PlayerAdStart";
        public const string EVENT_PLAYER_AD_END = "PlayerAdEnd";
        public const string EVENT_TILE_SELECT = "TileSelect";
        public const string EVENT_PLAYER_BUFFERING = "PlayerBuffering";

        public const string EVENT_WEB_RESPONSE = "WebResponse";
        public const string EVENT_NATIVE_PROMPT = "NativePrompt";
        /// <summary>
        /// The value carries the word "Prompt", giving "OfflinePrompt", which the constant name
        /// leaves out.
        /// </summary>
        public const string EVENT_OFFLINE = "OfflinePrompt";

        public const string EVENT_DOWNLOAD_REQUEST = "DownloadRequest";
        public const string EVENT_DOWNLOAD_ACTIVATED = "DownloadActivated";
        public const string EVENT_DOWNLOAD_READY_TO_PLAY = "DownloadReadyToPlay";
        public const string EVENT_DOWNLOAD_EXPIRED = "DownloadExpired";

        public const string EVENT_WATCHLIST = "Watchlist";
    }
}
