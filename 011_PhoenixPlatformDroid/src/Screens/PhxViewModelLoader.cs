using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Phoenix.Core;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// The platform's view model loader: MvvmCross's, except that a request without parameters for
    /// the main screen's type while the main screen is open gives that one, so an activity made
    /// again for the main screen (the launcher or Home pressed once more) shows the app as it is
    /// instead of starting it over.
    /// </summary>
    public class PhxViewModelLoader : MvxViewModelLoader
    {
        public PhxViewModelLoader(IMvxViewModelLocatorCollection locatorCollection)
            : base(locatorCollection)
        {
        }

        public override IMvxViewModel LoadViewModel(MvxViewModelRequest request, IMvxBundle savedState)
        {
            var main = Mvx.TryResolve(out IPhxNavigationService navigationService) ? navigationService.MainViewModel : null;
            if (main != null && !(request is MvxViewModelInstanceRequest) && request.ViewModelType == main.GetType()
                && (request.ParameterValues == null || request.ParameterValues.Count == 0))
            {
                return main;
            }

            return base.LoadViewModel(request, savedState);
        }
    }
}
