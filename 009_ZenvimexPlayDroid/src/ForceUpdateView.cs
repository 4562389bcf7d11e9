/*
 * Android activity that shows the force-update layout, or closes straight away when the navigation
 * service no longer holds a main view model.
 */
using Android.App;
using Android.Content.PM;
using MvvmCross.Droid.Views;
using Phoenix.Core;
using Android.Content;
using MvvmCross.Platform;
using MvvmCross.Droid.Platform;
using Zenvimex.Core;

namespace Zenvimex.Play.Droid
{
    [Activity(Icon = "@mipmap/icon", Theme = "@style/MainTheme", Label = "", Name = "zenvimex.play.droid.ForceUpdateView", ConfigurationChanges = ConfigChanges.Mcc | ConfigChanges.Mnc | ConfigChanges.Locale | ConfigChanges.Touchscreen | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Navigation | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.UiMode | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize | ConfigChanges.FontScale,MainLauncher = false, ScreenOrientation =ScreenOrientation.Behind, HardwareAccelerated =true)]
    public class ForceUpdateView : BaseActivity<ForceUpdateViewModel>
	{
		protected override void OnCreate(Android.OS.Bundle bundle)
		{
			// The MvvmCross setup must be initialized before Mvx.Resolve can supply the navigation
			// service.
			MvxAndroidSetupSingleton.EnsureSingletonAvailable(ApplicationContext).EnsureInitialized();

			var mainFinished = (Mvx.Resolve<IPhxNavigationService>().MainViewModel == null);

			// Base OnCreate runs before Finish in both branches, because Android throws if an
			// activity's OnCreate skips it.
			base.OnCreate(bundle);
			if (mainFinished)
			{
				Finish();
				return;
			}

			SetContentView(Resource.Layout.force_update_view);
		}
	}
}
