using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Phoenix.Core;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// The navigation service of the Android apps: the platform's route navigation (decks, back
    /// stacks, flows), loading view models with the setup's loader and showing them through the
    /// Android view dispatcher and presenter.
    /// </summary>
    public class PhxNavigationService : NavigationService
    {
        /// <param name="navigationCache">The cache for objects that cannot travel in a route; with null, the app's own registration is kept.</param>
        /// <param name="viewModelLoader">With null, the registered loader is used.</param>
        public PhxNavigationService(IPhxNavigationCache navigationCache, IMvxViewModelLoader viewModelLoader)
            : base(viewModelLoader)
        {
            if (navigationCache != null)
            {
                Mvx.RegisterSingleton(navigationCache);
            }
        }
    }
}
