/*
 * Contract for a popover dialog that is set up with a root view, a view model and a parent binding
 * context, then shown or dismissed.
 */
using Android.Views;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Core.ViewModels;

namespace Phoenix.Platform.Droid
{
    public interface IPhxPopoverDialog
    {
        void Init(ViewGroup rootView, IMvxViewModel viewModel, IMvxAndroidBindingContext parentContext);
        void Show();
        void Dismiss();
    }
}
