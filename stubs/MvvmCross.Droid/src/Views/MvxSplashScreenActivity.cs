// Stand-in for MvvmCross 5 (MvvmCross.Droid.Views): MvxSplashScreenActivity, the launcher activity that
// starts the setup (its second half off the main thread) and navigates once the setup is done.
using System;
using Android.OS;
using Android.Runtime;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Platform;
using MvvmCross.Platform;

namespace MvvmCross.Droid.Views
{
    public abstract class MvxSplashScreenActivity : MvxActivity, IMvxAndroidSplashScreenActivity
    {
        protected const int NoContent = 0;

        private readonly int _resourceId;
        private bool _isResumed;

        protected MvxSplashScreenActivity(int resourceId = NoContent)
        {
            _resourceId = resourceId;
        }

        protected MvxSplashScreenActivity(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Starts the setup, then shows the splash layout with plain inflation (the binding is not set
        /// up until the setup is done).
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            MvxAndroidSetupSingleton.EnsureSingletonAvailable(ApplicationContext).InitializeFromSplashScreen(this);
            base.OnCreate(bundle);
            if (_resourceId != NoContent)
            {
                SetContentView(LayoutInflater.Inflate(_resourceId, null));
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            _isResumed = true;
            MvxAndroidSetupSingleton.EnsureSingletonAvailable(ApplicationContext).InitializeFromSplashScreen(this);
        }

        protected override void OnPause()
        {
            _isResumed = false;
            MvxAndroidSetupSingleton.EnsureSingletonAvailable(ApplicationContext).RemoveSplashScreen(this);
            base.OnPause();
        }

        /// <summary>On the main thread once the setup is done: navigates if the splash screen is showing.</summary>
        public virtual void InitializationComplete()
        {
            if (_isResumed)
            {
                TriggerFirstNavigate();
            }
        }

        /// <summary>Starts the app (its IMvxAppStart).</summary>
        protected virtual void TriggerFirstNavigate()
        {
            Mvx.Resolve<IMvxAppStart>().Start();
        }
    }
}
