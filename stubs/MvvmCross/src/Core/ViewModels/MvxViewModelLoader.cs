// Stand-in for MvvmCross 5 (MvvmCross.Core.ViewModels): MvxViewModelLoader, which loads the view model of
// a request through the locator the collection (the app) picks.
using MvvmCross.Platform.Exceptions;

namespace MvvmCross.Core.ViewModels
{
    public class MvxViewModelLoader : IMvxViewModelLoader
    {
        private readonly IMvxViewModelLocatorCollection _locatorCollection;
        private readonly IMvxViewModelLocator _defaultLocator = new MvxDefaultViewModelLocator();

        /// <param name="locatorCollection">With null, the default locator serves every request.</param>
        public MvxViewModelLoader(IMvxViewModelLocatorCollection locatorCollection)
        {
            _locatorCollection = locatorCollection;
        }

        /// <summary>
        /// An instance request gives back its instance; any other request loads a new view model
        /// with the request's parameters.
        /// </summary>
        public virtual IMvxViewModel LoadViewModel(MvxViewModelRequest request, IMvxBundle savedState)
        {
            if (request == null)
            {
                throw new System.ArgumentNullException(nameof(request));
            }

            if (request is MvxViewModelInstanceRequest instanceRequest && instanceRequest.ViewModelInstance != null)
            {
                return instanceRequest.ViewModelInstance;
            }

            if (request.ViewModelType == null)
            {
                throw new MvxException("The view model request names no view model type");
            }

            var viewModel = FindViewModelLocator(request).Load(request.ViewModelType, new MvxBundle(request.ParameterValues), savedState);
            viewModel.RequestedBy = request.RequestedBy;
            return viewModel;
        }

        protected virtual IMvxViewModelLocator FindViewModelLocator(MvxViewModelRequest request)
        {
            if (_locatorCollection == null)
            {
                return _defaultLocator;
            }

            var locator = _locatorCollection.FindViewModelLocator(request);
            if (locator == null)
            {
                throw new MvxException("No view model locator for " + request.ViewModelType.FullName);
            }

            return locator;
        }
    }
}
