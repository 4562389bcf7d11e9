using System;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Platform.Platform;

namespace Phoenix.Core
{
    /// <summary>
    /// A trailing throttle (debounce): <see cref="TailRun"/> schedules its action after
    /// <see cref="DelayMS"/>, and a newer call before then replaces the pending action, so only
    /// the last of a burst runs. Actions run on a pool thread.
    /// </summary>
    public partial class PhxTailThrottle : IDisposable
    {
        private readonly object _lock = new object();
        private CancellationTokenSource _pending;
        private bool _disposed;

        public PhxTailThrottle(int delayMS)
        {
            if (delayMS < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(delayMS));
            }

            DelayMS = delayMS;
        }

        public int DelayMS { get; private set; }

        public void TailRun(Action action)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            CancellationTokenSource source;
            lock (_lock)
            {
                if (_disposed)
                {
                    return;
                }

                _pending?.Cancel();
                _pending = source = new CancellationTokenSource();
            }

            Task.Delay(DelayMS, source.Token).ContinueWith(t =>
            {
                lock (_lock)
                {
                    if (t.IsCanceled || source.IsCancellationRequested || _pending != source)
                    {
                        return;
                    }

                    _pending = null;
                }

                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    MvxTrace.Error("PhxTailThrottle action failed: {0}", ex);
                }
                finally
                {
                    source.Dispose();
                }
            }, TaskScheduler.Default);
        }

        /// <summary>Drops the pending action, if any; later calls are ignored.</summary>
        public void Dispose()
        {
            lock (_lock)
            {
                _disposed = true;
                _pending?.Cancel();
                _pending = null;
            }
        }
    }
}
