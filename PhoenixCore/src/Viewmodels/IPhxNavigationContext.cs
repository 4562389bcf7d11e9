using System.Collections.Generic;

namespace Phoenix.Core
{
    /// <summary>
    /// The navigation a screen or a flow runs in: the request that started it and its parameters.
    /// Flows pass their context to the screens they open and close, so those screens share it.
    /// </summary>
    public partial interface IPhxNavigationContext
    {
        IPhxNavigationRequest Request { get; }

        /// <summary>The parameters of the starting request (empty when started from code).</summary>
        IDictionary<string, string> Parameters { get; }

        /// <summary>The context this one was started from, or null.</summary>
        IPhxNavigationContext Parent { get; }
    }
}
