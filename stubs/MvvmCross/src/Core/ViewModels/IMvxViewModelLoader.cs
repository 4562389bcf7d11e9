// Stand-in for MvvmCross 5 (MvvmCross.Core.ViewModels): the view model loader contract.
namespace MvvmCross.Core.ViewModels
{
    public interface IMvxViewModelLoader
    {
        IMvxViewModel LoadViewModel(MvxViewModelRequest request, IMvxBundle savedState);
    }
}
