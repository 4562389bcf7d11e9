// Stand-in for MvvmCross 5 (MvvmCross.Droid.Views.Fragments): what the MvvmCross fragments and dialog
// fragments are: views with a view model and a binding context.
using MvvmCross.Binding.BindingContext;
using MvvmCross.Core.ViewModels;

namespace MvvmCross.Droid.Views.Fragments
{
    public interface IMvxFragmentView : IMvxBindingContextOwner
    {
        object DataContext { get; set; }

        IMvxViewModel ViewModel { get; set; }
    }
}
