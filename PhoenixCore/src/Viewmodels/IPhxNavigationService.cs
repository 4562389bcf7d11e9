using System;
using System.Threading.Tasks;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;

namespace Phoenix.Core
{
    /// <summary>
    /// The platform's navigation service: the app registers its screens
    /// (<see cref="AddNavigableViewModel"/>), decks (<see cref="AddNavigableDeck"/>) and flows
    /// (<see cref="AddNavigableFlow"/>) by name, then everything navigates by route.
    /// </summary>
    public partial interface IPhxNavigationService : INavigationService, IMvxNavigationService
    {
        /// <summary>While true, navigations and closes are refused.</summary>
        bool Locked { get; set; }

        /// <summary>
        /// When true, closing a screen with navigate-back brings back the screen opened before it
        /// (from the history of the screens still open) rather than leaving that to the presenter.
        /// </summary>
        bool UseVirtualBackstack { get; set; }

        /// <summary>The screen on top, or the main screen when nothing is open above it.</summary>
        IPhxViewModel CurrentTopViewModel { get; }

        /// <summary>The first screen of the deck on top (not the main screen), or null.</summary>
        IPhxViewModel CurrentDeckViewModel { get; }

        void AddNavigableViewModel(string name, PhxNavigableViewModelConfig config);

        void AddNavigableDeck(string name, PhxNavigableDeckConfig config);

        /// <summary>Makes <paramref name="name"/> a route that runs the flow registered with the config's flow id.</summary>
        void AddNavigableFlow(string name, PhxNavigableFlowConfig config);

        PhxNavigableViewModelConfig GetNavigableViewModelConfig(string name);

        /// <summary>Names the main screen: absolute routes ("://main/...") start from it.</summary>
        void SetBaseNavigationStack(string route, Type viewModelType);

        /// <summary>Closes every screen of the deck <paramref name="deckName"/> except the main screen.</summary>
        Task<bool> NavigateCloseAsync(string deckName);

        /// <summary>
        /// Loads a <paramref name="viewModelType"/> with <paramref name="parameterBundle"/> in
        /// <paramref name="context"/> without showing it, for a view that embeds it.
        /// </summary>
        MvxViewModelInstanceRequest NavigationRouteRequest(Type viewModelType, IPhxNavigationContext context, IMvxBundle parameterBundle);
    }
}
