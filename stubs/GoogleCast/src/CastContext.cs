// Stand-in for Google Play services Cast's framework (Android.Gms.Cast.Framework: CastContext,
// CastState, SessionManager, CastSession and their listeners). The app's cast context follows its
// media router: a route makes devices available, selecting a route starts a session on the route's
// receiver (connected a turn of the main queue later), unselecting ends it. Listeners are told on the
// main queue.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Media;

namespace Android.Gms.Cast.Framework
{
    public static partial class CastState
    {
        public const int NoDevicesAvailable = 1;
        public const int NotConnected = 2;
        public const int Connecting = 3;
        public const int Connected = 4;
    }

    public partial interface ICastStateListener : IJavaObject
    {
        void OnCastStateChanged(int newState);
    }

    public partial interface ISessionManagerListener : IJavaObject
    {
        /// <summary>
        /// Only started and ended are reported. The Cast library's listener also has starting,
        /// start-failed, ending, resuming, resumed, resume-failed and suspended callbacks, so here
        /// a session that ends before connecting tells listeners nothing.
        /// </summary>
        void OnSessionStarted(Java.Lang.Object session, string sessionId);

        /// <param name="error">0 when the session was ended, a status code when it was lost.</param>
        void OnSessionEnded(Java.Lang.Object session, int error);
    }

    public sealed partial class CastContext : Java.Lang.Object
    {
        static readonly ConditionalWeakTable<Context, CastContext> Contexts = new ConditionalWeakTable<Context, CastContext>();

        readonly MediaRouter _router;
        readonly List<ICastStateListener> _stateListeners = new List<ICastStateListener>();

        CastContext(Context context)
        {
            _router = MediaRouter.GetInstance(context);
            SessionManager = new SessionManager(this);
            var selector = new MediaRouteSelector.Builder().AddControlCategory(MediaControlIntent.CategoryRemotePlayback).Build();
            _router.AddCallback(selector, new RouterCallback(this), MediaRouter.CallbackFlagRequestDiscovery);
            CastState = State();
        }

        /// <summary>
        /// The app's cast context (one per application context).
        /// </summary>
        public static CastContext GetSharedInstance(Context context)
        {
            // No checks run here, unlike the Cast library, which requires the main thread and an
            // options provider named in the app manifest, and throws IllegalStateException
            // otherwise.
            return Contexts.GetValue(context.ApplicationContext, c => new CastContext(c));
        }

        public SessionManager SessionManager { get; }

        /// <summary>
        /// One of the Framework.CastState values.
        /// </summary>
        public int CastState { get; private set; }

        public void AddCastStateListener(ICastStateListener listener)
        {
            if (!_stateListeners.Contains(listener))
            {
                _stateListeners.Add(listener);
            }
        }

        public void RemoveCastStateListener(ICastStateListener listener) => _stateListeners.Remove(listener);

        internal void UpdateCastState()
        {
            var state = State();
            if (state != CastState)
            {
                CastState = state;
                foreach (var listener in _stateListeners.ToArray())
                {
                    listener.OnCastStateChanged(state);
                }
            }
        }

        int State()
        {
            var session = SessionManager.CurrentCastSession;
            if (session != null)
            {
                return session.IsConnected ? Framework.CastState.Connected : Framework.CastState.Connecting;
            }

            return _router.Routes.Count > 0 ? Framework.CastState.NotConnected : Framework.CastState.NoDevicesAvailable;
        }

        sealed class RouterCallback : MediaRouter.Callback
        {
            readonly CastContext _context;

            public RouterCallback(CastContext context)
            {
                _context = context;
            }

            public override void OnRouteAdded(MediaRouter router, MediaRouter.RouteInfo route) => _context.UpdateCastState();

            public override void OnRouteRemoved(MediaRouter router, MediaRouter.RouteInfo route) => _context.UpdateCastState();

            public override void OnRouteSelected(MediaRouter router, MediaRouter.RouteInfo route) => _context.SessionManager.Start(route.Receiver);

            public override void OnRouteUnselected(MediaRouter router, MediaRouter.RouteInfo route, int reason) => _context.SessionManager.End(reason);
        }
    }

    public sealed partial class SessionManager : Java.Lang.Object
    {
        const int NetworkError = 7;

        readonly CastContext _context;
        readonly Handler _handler = new Handler(Looper.MainLooper);
        readonly List<ISessionManagerListener> _listeners = new List<ISessionManagerListener>();
        int _sessions;

        internal SessionManager(CastContext context)
        {
            _context = context;
        }

        /// <summary>
        /// The session being started or running; null when there is none.
        /// </summary>
        public CastSession CurrentCastSession { get; private set; }

        public void AddSessionManagerListener(ISessionManagerListener listener)
        {
            if (!_listeners.Contains(listener))
            {
                _listeners.Add(listener);
            }
        }

        public void RemoveSessionManagerListener(ISessionManagerListener listener) => _listeners.Remove(listener);

        internal void Start(CastReceiver receiver)
        {
            var session = new CastSession(receiver, "session-" + ++_sessions);
            CurrentCastSession = session;
            _context.UpdateCastState();
            _handler.Post(() =>
            {
                if (CurrentCastSession == session)
                {
                    session.Connect();
                    _context.UpdateCastState();
                    Tell(l => l.OnSessionStarted(session, session.SessionId));
                }
            });
        }

        internal void End(int reason)
        {
            var session = CurrentCastSession;
            if (session == null)
            {
                return;
            }

            var wasConnected = session.IsConnected;
            CurrentCastSession = null;
            session.Disconnect();
            _context.UpdateCastState();
            if (wasConnected)
            {
                Tell(l => l.OnSessionEnded(session, reason == MediaRouter.UnselectReasonDisconnected ? NetworkError : 0));
            }
        }

        void Tell(Action<ISessionManagerListener> call)
        {
            foreach (var listener in _listeners.ToArray())
            {
                call(listener);
            }
        }
    }

    /// <summary>
    /// A session with a receiver; its remote media client exists while it is connected.
    /// </summary>
    public sealed partial class CastSession : Java.Lang.Object
    {
        readonly CastReceiver _receiver;

        internal CastSession(CastReceiver receiver, string sessionId)
        {
            _receiver = receiver;
            SessionId = sessionId;
        }

        public CastDevice CastDevice => _receiver.Device;

        public string SessionId { get; }

        public bool IsConnected { get; private set; }

        public Media.RemoteMediaClient RemoteMediaClient { get; private set; }

        internal void Connect()
        {
            IsConnected = true;
            RemoteMediaClient = new Media.RemoteMediaClient(_receiver);
        }

        internal void Disconnect()
        {
            IsConnected = false;
            RemoteMediaClient?.Detach();
            RemoteMediaClient = null;
        }

        public override string ToString() => SessionId + " on " + CastDevice;
    }
}
