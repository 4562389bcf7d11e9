using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Phoenix.Core
{
    /// <summary>
    /// The registration of a navigable screen: its view model type, how it is presented, the deck
    /// it belongs to and whether it keeps the screens below it in that deck.
    /// </summary>
    public class PhxNavigableViewModelConfig
    {
        public PhxNavigableViewModelConfig()
        {
            Decks = new List<string>();
            EmbeddableViewModels = new List<string>();
        }

        /// <param name="entryCriteria">
        /// Asked before each navigation to the screen; the navigation goes ahead only when its task
        /// completes with true.
        /// </param>
        public PhxNavigableViewModelConfig(Func<IPhxNavigationRequest, TaskCompletionSource<bool>> entryCriteria)
            : this()
        {
            EntryCriteria = entryCriteria;
        }

        public Type Type { get; set; }

        public PhxNavigationPresentationType DefaultPresentationType { get; set; }

        /// <summary>The decks the screen is shown in; the first one is used.</summary>
        public List<string> Decks { get; set; }

        /// <summary>Whether the deck itself is presented (as a container) when the screen opens in it.</summary>
        public bool DeckPresented { get; set; }

        /// <summary>
        /// True to push the screen onto its deck, keeping the screens below for back; false to
        /// replace the deck's screens (as tabs do).
        /// </summary>
        public bool DeckBackStack { get; set; }

        /// <summary>Names of screens that may be embedded inside this one.</summary>
        public List<string> EmbeddableViewModels { get; set; }

        public Func<IPhxNavigationRequest, TaskCompletionSource<bool>> EntryCriteria { get; private set; }
    }
}
