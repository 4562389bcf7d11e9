// Stand-in for the support library's media router (Android.Support.V7.Media: MediaRouter, its
// routes and callbacks, route selectors; Android.Support.V7.App: the route button's action provider
// and dialogs). One router per app; its routes are the cast receivers that the host adds. The router
// applies every change on the main queue and tells its callbacks there.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Android.Content;
using Android.Gms.Cast;
using Android.OS;

namespace Android.Support.V7.Media
{
    public sealed partial class MediaRouter : Java.Lang.Object
    {
        public const int CallbackFlagRequestDiscovery = 4;
        public const int UnselectReasonDisconnected = 1;
        public const int UnselectReasonStopped = 2;
        const int UnselectReasonRouteChanged = 3;

        static readonly ConditionalWeakTable<Context, MediaRouter> Routers = new ConditionalWeakTable<Context, MediaRouter>();

        readonly Handler _handler = new Handler(Looper.MainLooper);
        readonly List<RouteInfo> _routes = new List<RouteInfo>();
        readonly List<Callback> _callbacks = new List<Callback>();

        MediaRouter()
        {
        }

        /// <summary>
        /// The app's router (one per application context).
        /// </summary>
        public static MediaRouter GetInstance(Context context)
        {
            return Routers.GetValue(context.ApplicationContext, c => new MediaRouter());
        }

        public IList<RouteInfo> Routes => _routes.ToList();

        public RouteInfo SelectedRoute { get; private set; }

        /// <summary>
        /// The callback hears of routes that come, go, change and get selected (once, however often added).
        /// </summary>
        public void AddCallback(MediaRouteSelector selector, Callback callback, int flags)
        {
            if (!_callbacks.Contains(callback))
            {
                _callbacks.Add(callback);
            }
        }

        public void RemoveCallback(Callback callback) => _callbacks.Remove(callback);

        /// <summary>
        /// Stand-in only: the receiver appears on the network and becomes a route.
        /// </summary>
        public RouteInfo AddRoute(CastReceiver receiver)
        {
            var route = new RouteInfo(this, receiver);
            _handler.Post(() =>
            {
                _routes.Add(route);
                Tell(c => c.OnRouteAdded(this, route));
            });
            return route;
        }

        /// <summary>
        /// Stand-in only: the receiver leaves the network; its route is unselected first when it
        /// was selected (the session on it is lost).
        /// </summary>
        public void RemoveRoute(RouteInfo route)
        {
            _handler.Post(() =>
            {
                if (route == SelectedRoute)
                {
                    Unselected(UnselectReasonDisconnected);
                }

                if (_routes.Remove(route))
                {
                    Tell(c => c.OnRouteRemoved(this, route));
                }
            });
        }

        /// <summary>
        /// The user picks the route (in the route chooser).
        /// </summary>
        public void SelectRoute(RouteInfo route)
        {
            _handler.Post(() =>
            {
                if (route == SelectedRoute || !_routes.Contains(route))
                {
                    return;
                }

                Unselected(UnselectReasonRouteChanged);
                SelectedRoute = route;
                Tell(c => c.OnRouteSelected(this, route));
                Tell(c => c.OnRouteChanged(this, route));
            });
        }

        /// <summary>
        /// The selected route is let go (the user stops casting: UnselectReasonStopped).
        /// </summary>
        public void Unselect(int reason) => _handler.Post(() => Unselected(reason));

        void Unselected(int reason)
        {
            var route = SelectedRoute;
            if (route != null)
            {
                SelectedRoute = null;
                Tell(c => c.OnRouteUnselected(this, route, reason));
                Tell(c => c.OnRouteChanged(this, route));
            }
        }

        void Tell(Action<Callback> call)
        {
            foreach (var callback in _callbacks.ToArray())
            {
                call(callback);
            }
        }

        public sealed partial class RouteInfo : Java.Lang.Object
        {
            readonly MediaRouter _router;

            internal RouteInfo(MediaRouter router, CastReceiver receiver)
            {
                _router = router;
                Receiver = receiver;
            }

            internal CastReceiver Receiver { get; }

            public string Id => Receiver.Device.DeviceId;

            public string Name => Receiver.Device.FriendlyName;

            public bool IsSelected => _router.SelectedRoute == this;

            public override string ToString() => Name + (IsSelected ? " (selected)" : string.Empty);
        }

        public abstract partial class Callback : Java.Lang.Object
        {
            public virtual void OnRouteAdded(MediaRouter router, RouteInfo route)
            {
            }

            public virtual void OnRouteRemoved(MediaRouter router, RouteInfo route)
            {
            }

            public virtual void OnRouteChanged(MediaRouter router, RouteInfo route)
            {
            }

            public virtual void OnRouteSelected(MediaRouter router, RouteInfo route)
            {
            }

            public virtual void OnRouteUnselected(MediaRouter router, RouteInfo route, int reason)
            {
            }
        }
    }

    /// <summary>
    /// The kinds of route a router discovers, by control category.
    /// </summary>
    public sealed partial class MediaRouteSelector : Java.Lang.Object
    {
        readonly List<string> _categories = new List<string>();

        MediaRouteSelector()
        {
        }

        public IList<string> ControlCategories => _categories.ToList();

        public sealed partial class Builder : Java.Lang.Object
        {
            readonly MediaRouteSelector _selector = new MediaRouteSelector();

            public Builder AddControlCategory(string category)
            {
                _selector._categories.Add(category);
                return this;
            }

            public MediaRouteSelector Build() => _selector;
        }
    }

    public static partial class MediaControlIntent
    {
        public const string CategoryRemotePlayback = "android.media.intent.category.REMOTE_PLAYBACK";
    }
}

namespace Android.Support.V7.App
{
    /// <summary>
    /// The route button of a menu item, for the app's router.
    /// </summary>
    public partial class MediaRouteActionProvider : Android.Support.V4.View.ActionProvider
    {
        public MediaRouteActionProvider(Context context) : base(context)
        {
            Router = Android.Support.V7.Media.MediaRouter.GetInstance(context);
        }

        public Android.Support.V7.Media.MediaRouter Router { get; }

        /// <summary>
        /// The route button's click: the chooser lists the receivers by name and selects the one
        /// picked; while one is selected, the controller offers to stop casting.
        /// </summary>
        public override bool OnPerformDefaultAction()
        {
            var routes = Router.Routes;
            var selected = Router.SelectedRoute;
            var builder = new Android.App.AlertDialog.Builder(Context);
            if (selected == null)
            {
                builder.SetTitle("Cast to").SetItems(routes.Select(r => r.Name).ToArray(), (sender, e) => Router.SelectRoute(routes[e.Which]));
            }
            else
            {
                builder.SetTitle(selected.Name).SetPositiveButton("Stop casting", (sender, e) => Router.Unselect(Android.Support.V7.Media.MediaRouter.UnselectReasonStopped));
            }

            builder.Show();
            return true;
        }
    }

    /// <summary>
    /// Makes the route button's dialogs: the chooser when no route is selected, the controller when one is.
    /// </summary>
    public partial class MediaRouteDialogFactory : Java.Lang.Object
    {
        public virtual MediaRouteChooserDialogFragment OnCreateChooserDialogFragment() => new MediaRouteChooserDialogFragment();

        public virtual MediaRouteControllerDialogFragment OnCreateControllerDialogFragment() => new MediaRouteControllerDialogFragment();
    }

    public partial class MediaRouteChooserDialogFragment : Android.App.DialogFragment
    {
    }

    public partial class MediaRouteControllerDialogFragment : Android.App.DialogFragment
    {
    }
}
