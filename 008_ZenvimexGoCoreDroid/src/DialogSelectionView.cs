/*
 * Base for dialog-style selection fragments. Back runs the view model's back command and counts as
 * handled. When IsBackDisabled is true, it returns false and leaves the press unhandled.
 */
using MvvmCross.Binding.BindingContext;
using Android.App;
using Android.Views;
using Android.Support.V4.App;
using Android.OS;
using Zenvimex.Core;
using Zenvimex.Core.ViewModels;
using Android.Webkit;
using MvvmCross.Platform;
using Phoenix.Core;
using Phoenix.Platform.Droid;
using MvvmCross.Core.ViewModels;

namespace Zenvimex.Go.Core.Droid
{
    public abstract class DialogSelectionView<TViewModel, TSelectionType> : PhxFragment<TViewModel> where TViewModel : DialogSelectionViewModel<TSelectionType>
    {
        public override bool OnBackPressed()
        {
            if (!IsBackDisabled())
            {
                ViewModel.BackCommand.Execute();
                return true;
            }
            else
                return false;
        }

    }

}
