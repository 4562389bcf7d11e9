/*
 * Declares registration and unregistration at an IPhxDroidViewHost, where the view model is given
 * as a type argument that must implement IMvxViewModel.
 */
using Cirrious.MvvmCross.ViewModels;

using Phoenix.Core;

namespace Phoenix.Platform.Droid
{
    public interface IPhxDroidViewPresenter
    {
        void RegisterViewModelAtViewHost<TViewModel>(IPhxDroidViewHost host) where TViewModel : IMvxViewModel;
        void UnRegisterViewModelAtViewHost<TViewModel>(IPhxDroidViewHost host) where TViewModel : IMvxViewModel;
    }
}
