/*
 * Android TV activity that shows the marketing screen for MarketingViewModel, or closes itself at
 * once when the navigation service has no main view model. MvvmCross setup is forced to complete
 * first, because the service is resolved from its container.
 */
using Android.App;
using Android.OS;
using Android.Util;
using Android.Content.PM;
using Phoenix.Core;
using MvvmCross.Platform;
using Zenvimex.Core;
using MvvmCross.Droid.Platform;
using Zenvimex.Play.Droid;

namespace Phoenix.Client.Platform.Droid.TV
{
    /// <summary>
    /// The listed configuration changes are handled by the activity itself, so they do not recreate
    /// it.
    /// </summary>
    [Activity(Label = "",
        Icon = "@mipmap/icon",
        Theme = "@style/MainTheme.TV",
        Name = "phoenix.client.platform.droid.tv.MarketingView",
        ConfigurationChanges = ConfigChanges.Mcc | ConfigChanges.Mnc | ConfigChanges.Locale | ConfigChanges.Touchscreen | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Navigation | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.UiMode | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize | ConfigChanges.FontScale,
        MainLauncher = false,
        ScreenOrientation = ScreenOrientation.Behind,
        HardwareAccelerated = true)
    ]
    public class MarketingView : BaseActivity<MarketingViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            // Setup must be initialized before the Mvx.Resolve below can find the navigation
            // service.
            var setup = MvxAndroidSetupSingleton.EnsureSingletonAvailable(ApplicationContext);
            setup.EnsureInitialized();

            // A null MainViewModel means the marketing screen is skipped.
            bool isSkippingMarketing = Mvx.Resolve<IPhxNavigationService>().MainViewModel == null;

            base.OnCreate(bundle);

            // base.OnCreate has already run, as Android requires, so Finish acts on a created
            // activity, and returning skips loading the layout.
            if (isSkippingMarketing)
            {
                Finish();
                return;
            }

            SetContentView(Resource.Layout.mvx_marketing_view_b);
        }
    }
}
