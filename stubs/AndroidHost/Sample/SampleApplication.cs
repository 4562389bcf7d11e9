// The host's sample app: its [Application] class, its MvvmCross setup and its app, which starts at
// the home screen.
using Android.App;
using Android.Content;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Platform;

namespace AndroidHost.Sample
{
    [Application]
    public class SampleApplication : Application
    {
    }

    public class Setup : MvxAndroidSetup
    {
        public Setup(Context applicationContext) : base(applicationContext)
        {
        }

        protected override IMvxApplication CreateApp()
        {
            return new SampleApp();
        }
    }

    public class SampleApp : MvxApplication
    {
        public override void Initialize()
        {
            RegisterAppStart<HomeViewModel>();
        }
    }
}
