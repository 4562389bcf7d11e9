// Stand-in for MvvmCross 5 (MvvmCross.Platform.Core): the main-thread dispatcher a platform registers.
using System;

namespace MvvmCross.Platform.Core
{
    public interface IMvxMainThreadDispatcher
    {
        /// <summary>
        /// Runs <paramref name="action"/> on the main (UI) thread. With <paramref name="maskExceptions"/>
        /// an exception thrown by the action is traced instead of rethrown.
        /// </summary>
        bool RequestMainThreadAction(Action action, bool maskExceptions = true);
    }
}
