using System;

namespace Phoenix.Core
{
    /// <summary>
    /// The platform's main-thread dispatcher. <see cref="SetMainThreadContext"/> is called on the
    /// main thread to capture it.
    /// </summary>
    public partial interface IPhxMainThreadDispatcher
    {
        void SetMainThreadContext();

        /// <summary>
        /// Runs <paramref name="action"/> on the main thread and returns once it has run (inline
        /// when called on the main thread).
        /// </summary>
        void RequestSynchronousMainThreadAction(Action action);
    }
}
