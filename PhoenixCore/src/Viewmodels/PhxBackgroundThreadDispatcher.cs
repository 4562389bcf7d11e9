using System;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Platform.Platform;

namespace Phoenix.Core
{
    /// <summary>
    /// Runs actions off the main thread. Until <see cref="SetMainThreadContext"/> has run, every
    /// action is moved to a pool thread, since the caller could be the main thread.
    /// </summary>
    public partial class PhxBackgroundThreadDispatcher : IPhxBackgroundThreadDispatcher
    {
        private int _mainThreadId = -1;
        private SynchronizationContext _mainThreadContext;

        public void SetMainThreadContext()
        {
            _mainThreadContext = SynchronizationContext.Current;
            Volatile.Write(ref _mainThreadId, Environment.CurrentManagedThreadId);
        }

        /// <summary>True when called on the thread recorded by <see cref="SetMainThreadContext"/>.</summary>
        private bool IsMainThread
        {
            get
            {
                var id = Volatile.Read(ref _mainThreadId);
                if (id == Environment.CurrentManagedThreadId)
                {
                    return true;
                }

                return _mainThreadContext != null && SynchronizationContext.Current == _mainThreadContext;
            }
        }

        public void RequestBackgroundThreadAction(Action action)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            if (Volatile.Read(ref _mainThreadId) != -1 && !IsMainThread)
            {
                Run(action);
                return;
            }

            Task.Run(() => Run(action));
        }

        private static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                MvxTrace.Error("Background action failed: {0}", ex);
            }
        }
    }
}
