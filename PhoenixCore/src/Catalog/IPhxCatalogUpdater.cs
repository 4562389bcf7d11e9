using System;

namespace Phoenix.Core.Carousels
{
    /// <summary>
    /// Decides when a catalog updates: once started it calls the catalog back with the reason
    /// and the context (for example the message) of each update, until finished.
    /// </summary>
    public partial interface IPhxCatalogUpdater
    {
        /// <summary>
        /// Starts calling <paramref name="updateTriggered"/> on updates. Callbacks may come on
        /// any thread.
        /// </summary>
        void Start(Action<PhxCatalogChangeReason, object> updateTriggered);

        /// <summary>
        /// Stops updates and releases timers and subscriptions.
        /// </summary>
        void Finish();
    }
}
