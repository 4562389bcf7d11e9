// Stand-in for MvvmCross 5 (MvvmCross.Core.Views): the view presenter a platform registers.
using MvvmCross.Core.ViewModels;

namespace MvvmCross.Core.Views
{
    public interface IMvxViewPresenter
    {
        void Show(MvxViewModelRequest request);

        void ChangePresentation(MvxPresentationHint hint);

        void Close(IMvxViewModel viewModel);
    }
}
