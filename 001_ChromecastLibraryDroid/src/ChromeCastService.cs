/*
 * Wraps the shared Google Cast context for the app. Start attaches one listener to cast-state
 * changes, and ResumeSessionListener attaches the same listener to the session manager and takes
 * up any session that is already connected. Session start and end go through Connected and
 * Disconnected, which keep the session, its remote media client and the device together, then
 * raise connection and status events. Receiver updates arrive through the media callback in
 * StatusUpdated, which maps player states to CastStatus values through SetStatus. LoadMediaAsync
 * sends the media and races the load result against a status waiter that is bounded by the
 * timeout.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Gms.Cast;
using Android.Gms.Cast.Framework;
using Android.Gms.Cast.Framework.Media;
using Android.Gms.Common.Images;
using Android.Util;
using Phoenix.Core;
using GmsCastState = Android.Gms.Cast.Framework.CastState;

namespace ChromecastLibrary.Droid
{
    /// <summary>
    /// The cast session over Google Cast: connections come from the session manager, the
    /// receiver's status from the session's remote media client. A player status is raised as
    /// its CastStatus (Playing, Paused, Finished, Stopped, Error, Idle) and then, while media is
    /// involved, as the media's (MediaStarting, MediaPlaying, MediaPaused, MediaErrored), so that
    /// Status ends on the latter. Used on the main thread, where its events are raised.
    /// </summary>
    public class ChromeCastService : IChromeCastService
    {
        /// <summary>
        /// Tag for the Android log lines that LogDebug writes.
        /// </summary>
        const string Tag = "ChromeCastService";

        readonly CastContext _castContext;
        /// <summary>
        /// One listener object serves the cast state, the session manager and, through its
        /// StatusCallback, the remote media client, so registration and removal always use the same
        /// instances.
        /// </summary>
        readonly Listener _listener;
        /// <summary>
        /// _session and _client are set together in Connected and cleared together in Disconnected;
        /// _client is the client captured at connect time, so the callback is removed from the same
        /// client it was added to.
        /// </summary>
        CastSession _session;
        RemoteMediaClient _client;

        public ChromeCastService()
        {
            _castContext = CastContext.GetSharedInstance(Application.Context);
            _listener = new Listener(this);
        }

        public bool DebugLogging { get; set; }

        /// <summary>
        /// True only while a session is held and the framework still reports it connected; a null
        /// session gives false.
        /// </summary>
        public bool IsConnected => _session != null && _session.IsConnected;

        public CastDevice CurrentDevice { get; private set; }

        /// <summary>
        /// Read live from the cast context on each access, not cached; framework values outside the
        /// four known states give Unsupported.
        /// </summary>
        public PCLCastState CastState => ToPCLCastState(_castContext.CastState);

        /// <summary>
        /// The last value passed to SetStatus. Playing, paused and errored states set two values in
        /// a row, so this ends on the Media value.
        /// </summary>
        public CastStatus Status { get; private set; }

        /// <summary>
        /// Set by LoadMediaAsync before the load is sent and cleared on disconnect; StatusUpdated
        /// writes its streaming position.
        /// </summary>
        public CastMedia CurrentMedia { get; private set; }

        public event EventHandler<bool> ConnectionChanged;

        public event EventHandler<CastStatus> CastStatusChanged;

        public event EventHandler<OnCastMediaChangedEventArgs> CastMediaContentChanged;

        /// <summary>
        /// Raised when the cast button's state changes (receivers found, connecting, connected).
        /// </summary>
        public event EventHandler<PCLCastState> CastStateChanged;

        /// <summary>
        /// Starts following the cast state.
        /// </summary>
        public void Start()
        {
            // Without this call CastStateChanged is never raised, because this is the only place
            // the listener is added to the cast context.
            _castContext.AddCastStateListener(_listener);
        }

        /// <summary>
        /// Follows the session manager, taking up a session that is already connected.
        /// </summary>
        public void ResumeSessionListener()
        {
            _castContext.SessionManager.AddSessionManagerListener(_listener);
            var session = _castContext.SessionManager.CurrentCastSession;
            // A session that connected before the listener was added raises no OnSessionStarted,
            // so it is taken up here. The session != _session test keeps an adopted session from
            // going through Connected twice, which would add the status callback again and raise
            // ConnectionChanged a second time.
            if (session != null && session.IsConnected && session != _session)
            {
                Connected(session);
            }
        }

        public async Task<bool> LoadMediaAsync(CastMedia media, TimeSpan timeout)
        {
            // The field is read once, so the null check, the Load call and the result callback all
            // use the same session even if Disconnected clears the field in the meantime.
            var session = _session;
            if (session?.RemoteMediaClient == null)
            {
                // With no session or no media client nothing is sent, CurrentMedia is left as it
                // is, and false is returned at once.
                LogDebug("Load without a connected session: " + media.URL);
                return false;
            }

            // The waiter and the load callback are both created before Load is called, so both
            // exist before any result or status can come back.
            var waiter = new CastStatusWaiter(this);
            var loadResult = new loadResultCallBack(session);
            // SetMedia runs before Load, so CurrentMedia is already the new media when the first
            // status update for it writes StreamingPosition; the event is raised only if the
            // object differs.
            SetMedia(media);
            LogDebug("Loading " + media.URL);
            // resumeFromTime is given in seconds and the start position in milliseconds, so 90.5
            // becomes 90500; the cast to long drops any fraction of a millisecond. The true
            // argument starts playback on load.
            session.RemoteMediaClient.Load(ToMediaInfo(media), true, (long)(media.resumeFromTime * 1000)).SetResultCallback(loadResult);

            // The load's result tells whether the receiver already plays; when it does not, the
            // receiver's status decides (or the timeout).
            var played = waiter.WaitForPlayStartOrFail(timeout);
            var loaded = loadResult.LoadComplete();
            // A load that completes first with true returns at once. A load that fails, or that
            // finishes after the waiter, leaves the answer to the waiter's task, which is then
            // awaited and may already be complete.
            if (await Task.WhenAny(loaded, played) == loaded && loaded.Result)
            {
                return true;
            }

            return await played;
        }

        static MediaInfo ToMediaInfo(CastMedia media)
        {
            // The metadata is always built as a movie whatever the content; a null or empty image
            // URL adds no image.
            var metadata = new MediaMetadata(MediaMetadata.MediaTypeMovie);
            metadata.PutString(MediaMetadata.KeyTitle, media.Title);
            metadata.PutString(MediaMetadata.KeySubtitle, media.SubTitle);
            metadata.PutString(MediaMetadata.KeyStudio, media.StudioName);
            if (!string.IsNullOrEmpty(media.ImageURL))
            {
                metadata.AddImage(new WebImage(Android.Net.Uri.Parse(media.ImageURL)));
            }

            // Live and Buffered map to the framework constants and any other value to none.
            // Duration is sent in milliseconds, so 120 becomes 120000.
            return new MediaInfo.Builder(media.URL)
                .SetStreamType(media.StreamType == CastStreamType.Live ? MediaInfo.StreamTypeLive : media.StreamType == CastStreamType.Buffered ? MediaInfo.StreamTypeBuffered : MediaInfo.StreamTypeNone)
                .SetContentType(media.MimeType)
                .SetMetadata(metadata)
                .SetStreamDuration(media.Duration * 1000L)
                .Build();
        }

        static PCLCastState ToPCLCastState(int state)
        {
            // Turns the framework's integer state into the library enum; unknown values give
            // Unsupported instead of throwing.
            switch (state)
            {
                case GmsCastState.NoDevicesAvailable:
                    return PCLCastState.NoDevicesAvailable;
                case GmsCastState.NotConnected:
                    return PCLCastState.NotConnected;
                case GmsCastState.Connecting:
                    return PCLCastState.Connecting;
                case GmsCastState.Connected:
                    return PCLCastState.Connected;
                default:
                    return PCLCastState.Unsupported;
            }
        }

        void Connected(CastSession session)
        {
            // The fields are set before ConnectionChanged, so handlers see IsConnected as true and
            // a non-null CurrentDevice; the Connected status is raised last.
            _session = session;
            _client = session.RemoteMediaClient;
            _client.RegisterCallback(_listener.StatusCallback);
            var device = session.CastDevice;
            CurrentDevice = new CastDevice(device.DeviceId, device.FriendlyName, device.ModelName);
            LogDebug("Connected to " + CurrentDevice);
            ConnectionChanged?.Invoke(this, true);
            SetStatus(CastStatus.Connected);
        }

        /// <summary>
        /// The media stays current while ConnectionChanged is raised, so that its progress can be kept.
        /// </summary>
        void Disconnected(CastSession session)
        {
            // An end reported for a session other than the held one is ignored. This also covers
            // ends heard while no session is held.
            if (session != _session)
            {
                return;
            }

            // The callback is removed from the same client it was added to in Connected, before
            // the fields are cleared.
            _client.UnregisterCallback(_listener.StatusCallback);
            _session = null;
            _client = null;
            LogDebug("Disconnected from " + CurrentDevice);
            CurrentDevice = null;
            ConnectionChanged?.Invoke(this, false);
            SetStatus(CastStatus.NotConnected);
            // The NotConnected status is raised while the media is still current, and
            // CastMediaContentChanged with null comes last.
            SetMedia(null);
        }

        void StatusUpdated()
        {
            // Uses the client captured at connect time; after a disconnect _client is null and
            // updates are dropped.
            var status = _client?.MediaStatus;
            if (status == null)
            {
                return;
            }

            if (CurrentMedia != null)
            {
                // StreamPosition is in milliseconds. It is written to the media even when the
                // player state is idle or unknown.
                CurrentMedia.StreamingPosition = TimeSpan.FromMilliseconds(status.StreamPosition);
            }

            switch (status.PlayerState)
            {
                case MediaStatus.PlayerStateBuffering:
                    SetStatus(CastStatus.MediaStarting);
                    break;
                case MediaStatus.PlayerStatePlaying:
                    SetStatus(CastStatus.Playing);
                    SetStatus(CastStatus.MediaPlaying);
                    break;
                case MediaStatus.PlayerStatePaused:
                    SetStatus(CastStatus.Paused);
                    SetStatus(CastStatus.MediaPaused);
                    break;
                // Idle is split by its reason. The when clauses are tried in order, so an idle
                // state with any other reason falls to the plain Idle case.
                case MediaStatus.PlayerStateIdle when status.IdleReason == MediaStatus.IdleReasonFinished:
                    SetStatus(CastStatus.Finished);
                    break;
                case MediaStatus.PlayerStateIdle when status.IdleReason == MediaStatus.IdleReasonCanceled:
                    SetStatus(CastStatus.Stopped);
                    break;
                case MediaStatus.PlayerStateIdle when status.IdleReason == MediaStatus.IdleReasonError:
                    SetStatus(CastStatus.Error);
                    SetStatus(CastStatus.MediaErrored);
                    break;
                case MediaStatus.PlayerStateIdle:
                    SetStatus(CastStatus.Idle);
                    break;
                default:
                    // Any other player state, such as the framework's unknown state, gives
                    // Unknown.
                    SetStatus(CastStatus.Unknown);
                    break;
            }
        }

        void SetStatus(CastStatus status)
        {
            // There is no change check, so the same status set twice is reported twice.
            Status = status;
            LogDebug("Status " + status);
            CastStatusChanged?.Invoke(this, status);
        }

        void SetMedia(CastMedia media)
        {
            // Compares by reference; setting the same object again raises nothing.
            if (media != CurrentMedia)
            {
                CurrentMedia = media;
                CastMediaContentChanged?.Invoke(this, new OnCastMediaChangedEventArgs(media));
            }
        }

        void LogDebug(string message)
        {
            if (DebugLogging)
            {
                Log.Debug(Tag, message);
            }
        }

        /// <summary>
        /// Hears the cast context, the session manager and the remote media client.
        /// </summary>
        sealed class Listener : Java.Lang.Object, ICastStateListener, ISessionManagerListener
        {
            readonly ChromeCastService _service;

            public Listener(ChromeCastService service)
            {
                _service = service;
                // The media callback is created once here and reused, so UnregisterCallback
                // receives the same instance that RegisterCallback got.
                StatusCallback = new MediaCallback(service);
            }

            public RemoteMediaClient.Callback StatusCallback { get; }

            public void OnCastStateChanged(int newState)
            {
                // The framework's int is mapped through ToPCLCastState, and the outer service is
                // passed as the sender.
                _service.CastStateChanged?.Invoke(_service, ToPCLCastState(newState));
            }

            public void OnSessionStarted(Java.Lang.Object session, string sessionId)
            {
                _service.Connected((CastSession)session);
            }

            public void OnSessionEnded(Java.Lang.Object session, int error)
            {
                // The error code is not used; every ended session takes the same disconnect path.
                _service.Disconnected((CastSession)session);
            }
        }

        sealed class MediaCallback : RemoteMediaClient.Callback
        {
            readonly ChromeCastService _service;

            public MediaCallback(ChromeCastService service)
            {
                _service = service;
            }

            public override void OnStatusUpdated()
            {
                // Forwards every receiver update to StatusUpdated, which reads the current status
                // from the client itself.
                _service.StatusUpdated();
            }
        }
    }
}
