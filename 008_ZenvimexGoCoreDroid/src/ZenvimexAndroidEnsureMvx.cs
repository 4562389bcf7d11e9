using Android.Support.V7.App;
using MvvmCross.Core.ViewModels;
using Phoenix.Core;
using Android.Content;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using MvvmCross.Droid.Views;
using MvvmCross.Droid.Platform;
using MvvmCross.Platform;
using Phoenix.Platform.Droid;

namespace Zenvimex.Go.Core.Droid
{
    // simple extension method on activity - 
    public static class ZenvimexAndroidEnsureMvx
    {
        /// <summary>
        /// A true return means that you are set up and running, you should continue
        /// presenting your view
        /// 
        /// A false return means that you are not running and should finish() this view 
        /// so that the splash screen view can launch in a green field state
        /// </summary>
        public static bool EnsureMvxConfigured(this Android.App.Activity activity)
        {
            // Initializes MvvmCross on demand, so this is safe to call from any activity entry
            // point, not only the splash screen.
            var setup = MvxAndroidSetupSingleton.EnsureSingletonAvailable(activity.ApplicationContext);
            setup.EnsureInitialized();

            // In the event that our app has been destroyed by the Phoenix Nav service, but we				
            // re-entered the app at another entry-point,														
            // jump us back out to the Splash screen
            if (!Mvx.CanResolve<IPhxNavigationService>() || Mvx.Resolve<IPhxNavigationService>().MainViewModel == null)
            {
                // Starts the splash activity, but finishing the caller is left to the caller on a
                // false return.
                var splashScreen = Mvx.Resolve<IPhxSplashViewTypeFinder>();
                var intent = new Intent(activity, splashScreen.GetSplashViewType());
                activity.StartActivity(intent);
                
                return false;
            }

            return true;
        }
    }
}
