using System.Threading.Tasks;

namespace Phoenix.Core
{
    /// <summary>
    /// Route navigation: open a screen or run a flow by route, close a screen.
    /// </summary>
    public partial interface INavigationService
    {
        /// <summary>The view model at the bottom of the navigation stack (the main screen), or null before it exists.</summary>
        IPhxViewModel MainViewModel { get; }

        /// <summary>
        /// Follows <paramref name="route"/>, e.g. "marketing", "player?id=12", "/home?UserHistory=true"
        /// or "://main/home?Animated=false|AwaitClose=true"; completes with the view model shown last,
        /// or null when nothing was shown (a flow route, an unknown route, a refused navigation).
        /// </summary>
        Task<IPhxViewModel> NavigateToAsync(string route, IPhxNavigationContext context = null);

        /// <summary>
        /// Closes <paramref name="viewModel"/> (and the screens pushed above it in its deck); with
        /// <paramref name="navigateBack"/> the screen below is brought back. False when the screen
        /// was not open or navigation is locked.
        /// </summary>
        Task<bool> NavigateCloseAsync(IPhxViewModel viewModel, bool animated = true, bool navigateBack = true, IPhxNavigationContext context = null);
    }
}
