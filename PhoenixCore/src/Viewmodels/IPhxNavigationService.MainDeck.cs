using System.Linq;

namespace Phoenix.Core
{
    public partial interface IPhxNavigationService
    {
        /// <summary>The deck that the main screen hosts (the decks whose target is the main screen).</summary>
        IPhxNavigationDeck MainDeck { get; }
    }

    /// <summary>An open deck, as a launcher screen asks of it.</summary>
    public interface IPhxNavigationDeck
    {
        /// <summary>How many screens are open in the deck.</summary>
        int Depth { get; }
    }

    public partial class NavigationService
    {
        public IPhxNavigationDeck MainDeck
        {
            get
            {
                lock (_lock)
                {
                    var depth = _openDecks
                        .Where(deck => _decks.TryGetValue(deck.Name, out var config) && config.Target == _baseName)
                        .Sum(deck => deck.Entries.Count(entry => entry != _baseEntry));
                    return new OpenDeck(depth);
                }
            }
        }

        private sealed class OpenDeck : IPhxNavigationDeck
        {
            public OpenDeck(int depth)
            {
                Depth = depth;
            }

            public int Depth { get; private set; }
        }
    }
}
