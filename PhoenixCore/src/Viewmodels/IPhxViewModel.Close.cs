using MvvmCross.Core.ViewModels;

namespace Phoenix.Core
{
    public partial interface IPhxViewModel
    {
        /// <summary>Closes the screen (its views run it on Back or a close button).</summary>
        IMvxCommand CloseCommand { get; }
    }
}
