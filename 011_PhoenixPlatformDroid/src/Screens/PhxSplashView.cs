using System;
using MvvmCross.Droid.Views;
using MvvmCross.Platform;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// The app's launcher: MvvmCross's splash screen (it starts the setup, its second half off the
    /// main thread, and navigates once it is done, see TriggerFirstNavigate), showing the app's
    /// splash layout meanwhile. Once the setup is done it is the splash that
    /// <see cref="IPhxSplashViewTypeFinder"/> names, unless the setup registered another, so an
    /// activity entered without the app running can send the user back through it.
    /// </summary>
    public abstract class PhxSplashView : MvxSplashScreenActivity
    {
        protected PhxSplashView(int resourceId)
            : base(resourceId)
        {
        }

        public override void InitializationComplete()
        {
            if (!Mvx.CanResolve<IPhxSplashViewTypeFinder>())
            {
                Mvx.RegisterSingleton<IPhxSplashViewTypeFinder>(new PhxSplashViewTypeFinder(GetType()));
            }

            base.InitializationComplete();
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
