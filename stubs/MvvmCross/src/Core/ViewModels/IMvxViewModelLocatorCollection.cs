// Stand-in for MvvmCross 5 (MvvmCross.Core.ViewModels): picks the locator for a request (the app is one).
namespace MvvmCross.Core.ViewModels
{
    public interface IMvxViewModelLocatorCollection
    {
        IMvxViewModelLocator FindViewModelLocator(MvxViewModelRequest request);
    }
}
