/*
 * Declares the activity that opened push notifications launch, which is the app delegate's default
 * choice. It runs as a single task with no history and handles the listed configuration changes
 * itself instead of being recreated.
 */
using Android.Content.PM;
using Phoenix.Platform.Droid;
using Android.App;

namespace Zenvimex.Go.Core.Droid
{
	[Activity (MainLauncher = false,
		Theme = "@style/StartupTheme",
		NoHistory = true,
		HardwareAccelerated = true, LaunchMode = LaunchMode.SingleTask,
		ConfigurationChanges = ConfigChanges.Mcc | ConfigChanges.Mnc | ConfigChanges.Locale | ConfigChanges.Touchscreen | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Navigation | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.UiMode | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize | ConfigChanges.FontScale,
		ResizeableActivity = false)]
	public class ZenvimexPushNotificationView : PhxPushNotificationView
	{
	}
}
