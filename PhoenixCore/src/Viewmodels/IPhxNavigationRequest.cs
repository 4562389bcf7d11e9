using System.Collections.Generic;

namespace Phoenix.Core
{
    /// <summary>
    /// One step of a navigation: the route name, its query parameters and the options given after
    /// '|' in the route.
    /// </summary>
    public partial interface IPhxNavigationRequest
    {
        /// <summary>The registered name navigated to, e.g. "player".</summary>
        string Name { get; }

        /// <summary>The name with its query, e.g. "player?id=12&amp;behaviour=Play".</summary>
        string Path { get; }

        IDictionary<string, string> Parameters { get; }

        /// <summary>Options such as AwaitClose and AnimateClose.</summary>
        IDictionary<string, string> Options { get; }

        PhxNavigationPresentationType PresentationType { get; }
    }
}
