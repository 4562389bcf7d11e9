// The host's sample app: the launcher activity, which starts the MvvmCross setup.
using Android.App;
using MvvmCross.Droid.Views;

namespace AndroidHost.Sample
{
    [Activity(MainLauncher = true, NoHistory = true)]
    public class SplashView : MvxSplashScreenActivity
    {
        public SplashView() : base(Resource.Layout.splash)
        {
        }
    }
}
