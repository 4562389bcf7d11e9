// Stand-in for MvvmCross 5 (MvvmCross.Droid.Views's activity adapter): what the MvvmCross activities
// do in their life cycles: the setup before creation, the view model from the intent (or kept across
// a configuration change), the view model's view hooks, and the reports to the lifetime monitor.
using System.Collections.Generic;
using Android.App;
using Android.Content;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Platform;
using MvvmCross.Platform;

namespace MvvmCross.Droid.Views
{
    internal static class MvxActivityLifecycle
    {
        private static readonly Dictionary<Intent, IMvxViewModel> RetainedViewModels = new Dictionary<Intent, IMvxViewModel>(ReferenceEqualityComparer.Instance);

        private static MvxAndroidLifetimeMonitor Monitor => Mvx.TryResolve(out MvxAndroidLifetimeMonitor monitor) ? monitor : null;

        /// <summary>Before the base OnCreate: the setup runs unless it has (a splash screen starts it itself).</summary>
        public static void OnCreateWillBeCalled(Activity activity)
        {
            if (!(activity is IMvxAndroidSplashScreenActivity))
            {
                MvxAndroidSetupSingleton.EnsureSingletonAvailable(activity.ApplicationContext).EnsureInitialized();
            }
        }

        /// <summary>
        /// After the base OnCreate: the view model of the activity that this one replaces after a
        /// configuration change, else the one the intent carries or requests, else a new one of the
        /// view's type.
        /// </summary>
        public static void OnCreated<TActivity>(TActivity activity)
            where TActivity : Activity, IMvxAndroidView
        {
            if (!(activity is IMvxAndroidSplashScreenActivity))
            {
                var viewModel = TakeRetainedViewModel(activity.Intent)
                    ?? Mvx.Resolve<IMvxAndroidViewsContainer>().Load(activity.Intent, null, MvxViewModelTypeFinder.Find(activity.GetType()));
                activity.ViewModel = viewModel;
                viewModel?.ViewCreated();
            }

            Monitor?.OnCreate(activity);
        }

        public static void OnStarted(IMvxAndroidView view)
        {
            view.ViewModel?.ViewAppearing();
        }

        public static void OnResumed<TActivity>(TActivity activity)
            where TActivity : Activity, IMvxAndroidView
        {
            activity.ViewModel?.ViewAppeared();
            Monitor?.OnResume(activity);
        }

        public static void OnPausing(IMvxAndroidView view)
        {
            view.ViewModel?.ViewDisappearing();
        }

        public static void OnStopped(IMvxAndroidView view)
        {
            view.ViewModel?.ViewDisappeared();
        }

        /// <summary>
        /// The view model stays for the activity that a configuration change makes in this one's
        /// place (with the same intent); a finishing activity lets go of the view model its intent held.
        /// </summary>
        public static void OnDestroyed<TActivity>(TActivity activity)
            where TActivity : Activity, IMvxAndroidView
        {
            var viewModel = activity.ViewModel;
            viewModel?.ViewDestroy(activity.IsFinishing);
            if (!activity.IsFinishing && activity.IsChangingConfigurations && viewModel != null && activity.Intent != null)
            {
                lock (RetainedViewModels)
                {
                    RetainedViewModels[activity.Intent] = viewModel;
                }
            }

            if (activity.IsFinishing && activity.Intent?.HasExtra(MvxAndroidViewsContainer.SubViewModelKey) == true && Mvx.TryResolve(out IMvxAndroidViewsContainer container))
            {
                container.RemoveSubViewModelWithKey(activity.Intent.GetIntExtra(MvxAndroidViewsContainer.SubViewModelKey, 0));
            }

            activity.BindingContext?.ClearAllBindings();
            Monitor?.OnDestroy(activity);
        }

        private static IMvxViewModel TakeRetainedViewModel(Intent intent)
        {
            if (intent == null)
            {
                return null;
            }

            lock (RetainedViewModels)
            {
                return RetainedViewModels.Remove(intent, out var viewModel) ? viewModel : null;
            }
        }
    }
}
