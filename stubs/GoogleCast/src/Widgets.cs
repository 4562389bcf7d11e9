// Stand-in for Google Play services Cast's user interface pieces (Android.Gms.Cast.Framework:
// CastButtonFactory, the introductory overlay; Android.Gms.Cast.Framework.Media.Widget: the expanded
// controller activity and the mini controller fragment) and Android.Gms.Common's
// GoogleApiAvailability. Nothing is drawn: the overlay is a dialog with its title, and the controllers
// are a plain activity and fragment.
using Android.App;
using Android.Content;
using Android.Views;

namespace Android.Gms.Cast.Framework
{
    public static partial class CastButtonFactory
    {
        /// <summary>
        /// Makes the menu item the cast button: the app's cast context starts discovering the
        /// receivers that the button offers, and the button shows while there is one to offer.
        /// </summary>
        public static void SetUpMediaRouteButton(Context context, IMenu menu, int menuResourceId)
        {
            CastContext.GetSharedInstance(context);
            var item = menu.FindItem(menuResourceId);
            if (item != null)
            {
                var router = Android.Support.V7.Media.MediaRouter.GetInstance(context);
                item.SetVisible(router.Routes.Count > 0);
                router.AddCallback(null, new ButtonCallback(menu, item), 0);
            }
        }

        /// <summary>Shows the button while the router has routes, as long as its menu holds it.</summary>
        sealed class ButtonCallback : Android.Support.V7.Media.MediaRouter.Callback
        {
            readonly IMenu _menu;
            readonly IMenuItem _item;

            public ButtonCallback(IMenu menu, IMenuItem item)
            {
                _menu = menu;
                _item = item;
            }

            public override void OnRouteAdded(Android.Support.V7.Media.MediaRouter router, Android.Support.V7.Media.MediaRouter.RouteInfo route) => Update(router);

            public override void OnRouteRemoved(Android.Support.V7.Media.MediaRouter router, Android.Support.V7.Media.MediaRouter.RouteInfo route) => Update(router);

            void Update(Android.Support.V7.Media.MediaRouter router)
            {
                if (_menu.FindItem(_item.ItemId) != _item)
                {
                    router.RemoveCallback(this);
                    return;
                }

                _item.SetVisible(router.Routes.Count > 0);
            }
        }
    }

    public partial interface IIntroductoryOverlay : Android.Runtime.IJavaObject
    {
        void Show();

        void Remove();
    }

    public partial interface IIntroductoryOverlayOnOverlayDismissedListener : Android.Runtime.IJavaObject
    {
        void OnOverlayDismissed();
    }

    public sealed partial class IntroductoryOverlayBuilder : Java.Lang.Object
    {
        readonly Activity _activity;
        string _title;
        bool _singleTime;
        IIntroductoryOverlayOnOverlayDismissedListener _listener;

        public IntroductoryOverlayBuilder(Activity activity, IMenuItem menuItem)
        {
            _activity = activity;
        }

        public IntroductoryOverlayBuilder SetTitleText(string title)
        {
            _title = title;
            return this;
        }

        /// <summary>
        /// The overlay's color (a color resource); nothing is drawn.
        /// </summary>
        public IntroductoryOverlayBuilder SetOverlayColor(int colorResId) => this;

        /// <summary>
        /// The overlay shows once for the app, ever.
        /// </summary>
        public IntroductoryOverlayBuilder SetSingleTime()
        {
            _singleTime = true;
            return this;
        }

        public IntroductoryOverlayBuilder SetOnOverlayDismissedListener(IIntroductoryOverlayOnOverlayDismissedListener listener)
        {
            _listener = listener;
            return this;
        }

        public IIntroductoryOverlay Build() => new IntroductoryOverlay(_activity, _title, _singleTime, _listener);

        sealed class IntroductoryOverlay : AlertDialog, IIntroductoryOverlay
        {
            const string ShownKey = "googlecast-introOverlayShown";

            readonly bool _singleTime;

            public IntroductoryOverlay(Activity activity, string title, bool singleTime, IIntroductoryOverlayOnOverlayDismissedListener listener) : base(activity)
            {
                _singleTime = singleTime;
                SetTitle(title);
                DismissEvent += (sender, e) => listener?.OnOverlayDismissed();
            }

            public override void Show()
            {
                var preferences = Context.GetSharedPreferences("googlecast", FileCreationMode.Private);
                if (_singleTime && preferences.GetBoolean(ShownKey, false))
                {
                    return;
                }

                preferences.Edit().PutBoolean(ShownKey, true).Apply();
                base.Show();
            }

            public void Remove() => Dismiss();
        }
    }
}

namespace Android.Gms.Cast.Framework.Media.Widget
{
    /// <summary>
    /// The full-screen controller of the cast media.
    /// </summary>
    public partial class ExpandedControllerActivity : Activity
    {
    }

    /// <summary>
    /// The small controller of the cast media, shown at the bottom of a screen.
    /// </summary>
    public partial class MiniControllerFragment : Fragment
    {
    }
}

namespace Android.Gms.Common
{
    public static partial class ConnectionResult
    {
        public const int Success = 0;
    }

    public sealed partial class GoogleApiAvailability : Java.Lang.Object
    {
        GoogleApiAvailability()
        {
        }

        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

        /// <summary>
        /// The stand-in device has Google Play services: ConnectionResult.Success.
        /// </summary>
        public int IsGooglePlayServicesAvailable(Context context) => ConnectionResult.Success;

        /// <summary>
        /// The dialog that tells the user how to get Google Play services working.
        /// </summary>
        public Dialog GetErrorDialog(Activity activity, int errorCode, int requestCode, IDialogInterfaceOnCancelListener cancelListener)
        {
            return new AlertDialog.Builder(activity)
                .SetMessage("Google Play services are not available (" + errorCode + ").")
                .SetOnCancelListener(cancelListener)
                .Create();
        }
    }
}
