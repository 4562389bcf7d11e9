using System;
using MvvmCross.Droid.Views;
using MvvmCross.Platform;
using Phoenix.Core;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// The app's launcher: MvvmCross's splash screen (it starts the setup, its second half off the
    /// main thread, and navigates once it is done, see TriggerFirstNavigate), showing the app's
    /// splash layout meanwhile. Once the setup is done it is the splash that
    /// <see cref="IPhxSplashViewTypeFinder"/> names, unless the setup registered another, so an
    /// activity entered without the app running can send the user back through it. Started for a
    /// link (a view intent with data), it queues the link with the deep-link service: the app
    /// follows it when it starts; an app that runs already follows it at once, and the splash
    /// closes without starting the app again.
    /// </summary>
    public abstract class PhxSplashView : MvxSplashScreenActivity
    {
        private bool _linkQueued;

        protected PhxSplashView(int resourceId)
            : base(resourceId)
        {
        }

        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            QueueLink();
            if (_linkQueued && Mvx.TryResolve(out IPhxNavigationService navigation) && navigation.MainViewModel != null)
            {
                Finish();
                _ = Mvx.Resolve<IPhxDeeplinkService>().TryToNavigateToDeepLink();
            }
        }

        public override void InitializationComplete()
        {
            if (!Mvx.CanResolve<IPhxSplashViewTypeFinder>())
            {
                Mvx.RegisterSingleton<IPhxSplashViewTypeFinder>(new PhxSplashViewTypeFinder(GetType()));
            }

            // A splash that closed for a link in the running app starts nothing.
            QueueLink();
            if (!_linkQueued || !IsFinishing)
            {
                base.InitializationComplete();
            }
        }

        /// <summary>Queues the link that the splash was started for, once (as soon as the deep-link service is there).</summary>
        private void QueueLink()
        {
            if (!_linkQueued && Intent?.Action == Android.Content.Intent.ActionView && Intent.Data != null
                && Mvx.TryResolve(out IPhxDeeplinkService deeplinks))
            {
                _linkQueued = deeplinks.QueueDeeplink(Intent.DataString);
            }
        }
    }

    /// <summary>
    /// Names the app's splash activity, the way back into the app from any other entry point.
    /// </summary>
    public class PhxSplashViewTypeFinder : IPhxSplashViewTypeFinder
    {
        private readonly Type _splashViewType;

        public PhxSplashViewTypeFinder(Type splashViewType)
        {
            _splashViewType = splashViewType;
        }

        public Type GetSplashViewType()
        {
            return _splashViewType;
        }
    }
}
