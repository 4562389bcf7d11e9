using System;
using System.Runtime.ExceptionServices;
using System.Threading;
using Android.OS;
using Phoenix.Core;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// The platform's main-thread dispatcher on Android, over the main looper. Synchronous actions
    /// run inline on the main thread and are queued (the caller waits) from any other thread.
    /// </summary>
    public class PhxDroidMainThreadDispatcher : IPhxMainThreadDispatcher
    {
        private Handler _handler;

        /// <summary>Binds the dispatcher to the looper of the calling thread (the main thread).</summary>
        public void SetMainThreadContext()
        {
            _handler = new Handler(Looper.MyLooper() ?? Looper.MainLooper);
        }

        public void RequestSynchronousMainThreadAction(Action action)
        {
            var handler = _handler ?? new Handler(Looper.MainLooper);
            if (handler.Looper.IsCurrentThread)
            {
                action();
                return;
            }

            ExceptionDispatchInfo failure = null;
            using (var done = new ManualResetEventSlim())
            {
                handler.Post(() =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception ex)
                    {
                        failure = ExceptionDispatchInfo.Capture(ex);
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }

            failure?.Throw();
        }
    }
}
