// Stand-in for MvvmCross 5 (MvvmCross.Core.Navigation): MvxNavigationService, which loads view models
// through the loader and shows them through the view dispatcher.
using System;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.Exceptions;

namespace MvvmCross.Core.Navigation
{
    public class MvxNavigationService : IMvxNavigationService
    {
        private readonly IMvxViewModelLoader _viewModelLoader;

        /// <param name="viewModelLoader">With null, the registered IMvxViewModelLoader is used.</param>
        public MvxNavigationService(IMvxViewModelLoader viewModelLoader)
        {
            _viewModelLoader = viewModelLoader;
        }

        protected IMvxViewModelLoader ViewModelLoader
        {
            get { return _viewModelLoader ?? Mvx.Resolve<IMvxViewModelLoader>(); }
        }

        protected virtual IMvxViewDispatcher ViewDispatcher
        {
            get { return Mvx.Resolve<IMvxViewDispatcher>(); }
        }

        public virtual Task Navigate(Type viewModelType, IMvxBundle parameterBundle = null, IMvxBundle presentationBundle = null)
        {
            var request = new MvxViewModelRequest(viewModelType, parameterBundle, presentationBundle, MvxRequestedBy.UserAction);
            var viewModel = ViewModelLoader.LoadViewModel(request, null);
            return Navigate(viewModel, presentationBundle);
        }

        public virtual Task Navigate<TViewModel>(IMvxBundle parameterBundle = null, IMvxBundle presentationBundle = null)
            where TViewModel : IMvxViewModel
        {
            return Navigate(typeof(TViewModel), parameterBundle, presentationBundle);
        }

        public virtual Task Navigate(IMvxViewModel viewModel, IMvxBundle presentationBundle = null)
        {
            if (viewModel == null)
            {
                throw new ArgumentNullException(nameof(viewModel));
            }

            var request = new MvxViewModelInstanceRequest(viewModel);
            if (presentationBundle != null)
            {
                request.PresentationValues = presentationBundle.Data;
            }

            if (!ViewDispatcher.ShowViewModel(request))
            {
                throw new MvxException("The view dispatcher did not show " + viewModel.GetType().FullName);
            }

            // The task returned here is already complete once the dispatcher has shown the view;
            // in MvvmCross 5 the navigation task also waits for the view model's Initialize before
            // it completes.
            return Task.CompletedTask;
        }

        public virtual Task<bool> Close(IMvxViewModel viewModel)
        {
            return ChangePresentation(new MvxClosePresentationHint(viewModel));
        }

        public virtual Task<bool> ChangePresentation(MvxPresentationHint hint)
        {
            return Task.FromResult(ViewDispatcher.ChangePresentation(hint));
        }
    }
}
