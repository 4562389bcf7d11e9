using System.Collections.Generic;

namespace Phoenix.Core
{
    /// <summary>
    /// A deck: a named stack of screens, optionally hosted by a target screen (the main screen
    /// hosts the tab deck).
    /// </summary>
    public class PhxNavigableDeckConfig
    {
        public PhxNavigableDeckConfig()
        {
            Children = new List<string>();
        }

        public string Name { get; set; }

        /// <summary>The screen that hosts the deck and must be open before its screens show, or null.</summary>
        public string Target { get; set; }

        /// <summary>The names of the screens that can be shown in the deck.</summary>
        public List<string> Children { get; set; }
    }
}
