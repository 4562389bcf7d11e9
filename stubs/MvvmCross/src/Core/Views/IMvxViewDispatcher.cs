// Stand-in for MvvmCross 5 (MvvmCross.Core.Views): the view dispatcher a platform registers; it passes
// requests to the presenter on the main thread.
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform.Core;

namespace MvvmCross.Core.Views
{
    public interface IMvxViewDispatcher : IMvxMainThreadDispatcher
    {
        bool ShowViewModel(MvxViewModelRequest request);

        bool ChangePresentation(MvxPresentationHint hint);
    }
}
