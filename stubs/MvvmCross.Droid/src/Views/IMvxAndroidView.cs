// Stand-in for MvvmCross 5 (MvvmCross.Droid.Views): what the MvvmCross activities are: views with a
// view model, a binding context and a layout inflater; and the splash screen the setup reports to.
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Core.ViewModels;

namespace MvvmCross.Droid.Views
{
    public interface IMvxAndroidView : IMvxBindingContextOwner, IMvxLayoutInflaterHolder
    {
        object DataContext { get; set; }

        IMvxViewModel ViewModel { get; set; }
    }

    public interface IMvxAndroidSplashScreenActivity
    {
        /// <summary>Called on the main thread once the setup has finished initializing.</summary>
        void InitializationComplete();
    }
}
