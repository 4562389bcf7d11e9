using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;

namespace Phoenix.Core
{
    /// <summary>
    /// A screen (or part of one) that the navigation service shows and closes.
    /// </summary>
    public partial interface IPhxViewModel : IMvxViewModel
    {
        /// <summary>The navigation this view model was opened in; flows pass it on to the screens they open.</summary>
        IPhxNavigationContext NavigationContext { get; set; }

        /// <summary>The route request that opened this view model, or null when it was not navigated to.</summary>
        IPhxNavigationRequest NavigationRequest { get; set; }

        string NavigationTitle { get; set; }

        string Breadcrumb { get; set; }

        /// <summary>Whether the screen stays usable without a connection (the offline flow leaves it up).</summary>
        bool SupportsOffline { get; set; }

        /// <summary>True while the view of this view model is on screen.</summary>
        bool ViewVisible { get; }

        /// <summary>Releases subscriptions and child view models once the screen is closed.</summary>
        Task Finalize();
    }
}
