using System;

namespace Phoenix.Core
{
    /// <summary>
    /// Keeps work off the main thread. <see cref="SetMainThreadContext"/> is called on the main
    /// thread to tell the dispatcher which thread that is.
    /// </summary>
    public partial interface IPhxBackgroundThreadDispatcher
    {
        void SetMainThreadContext();

        /// <summary>
        /// Runs <paramref name="action"/> on a background thread: moved to a pool thread when called
        /// from the main thread, run inline otherwise.
        /// </summary>
        void RequestBackgroundThreadAction(Action action);
    }
}
