// Stand-in for MvvmCross 5 (MvvmCross.Core.Navigation): the navigation service contract.
using System;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;

namespace MvvmCross.Core.Navigation
{
    public interface IMvxNavigationService
    {
        /// <summary>Loads a view model of <paramref name="viewModelType"/> with the parameters and shows it.</summary>
        Task Navigate(Type viewModelType, IMvxBundle parameterBundle = null, IMvxBundle presentationBundle = null);

        Task Navigate<TViewModel>(IMvxBundle parameterBundle = null, IMvxBundle presentationBundle = null)
            where TViewModel : IMvxViewModel;

        /// <summary>Shows an already loaded view model.</summary>
        Task Navigate(IMvxViewModel viewModel, IMvxBundle presentationBundle = null);

        Task<bool> Close(IMvxViewModel viewModel);

        Task<bool> ChangePresentation(MvxPresentationHint hint);
    }
}
