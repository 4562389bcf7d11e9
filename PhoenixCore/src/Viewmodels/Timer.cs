using System;
using System.Threading;
using MvvmCross.Platform.Platform;

namespace Phoenix.Core
{
    /// <summary>
    /// A timer raising <see cref="Elapsed"/> on a pool thread every <see cref="Interval"/>
    /// milliseconds while started, or once when <see cref="AutoReset"/> is false.
    /// </summary>
    public interface ITimer : IDisposable
    {
        event EventHandler Elapsed;

        double Interval { get; set; }

        bool AutoReset { get; set; }

        bool Enabled { get; }

        void Start();

        void Stop();
    }

    /// <summary>
    /// The platform timer (the shape of System.Timers.Timer): set <see cref="Interval"/> and
    /// <see cref="AutoReset"/>, subscribe to <see cref="Elapsed"/>, then <see cref="Start"/>.
    /// </summary>
    public partial class Timer : ITimer
    {
        private readonly object _lock = new object();
        private System.Threading.Timer _timer;
        private double _interval = 100;
        private bool _autoReset = true;
        private bool _enabled;
        private bool _disposed;
        private int _generation;

        public Timer()
        {
        }

        public Timer(double interval)
        {
            Interval = interval;
        }

        public event EventHandler Elapsed;

        /// <summary>Milliseconds between ticks; changing it while started restarts the count.</summary>
        public double Interval
        {
            get { return _interval; }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(value), "The interval must be greater than zero");
                }

                lock (_lock)
                {
                    _interval = value;
                    if (_enabled)
                    {
                        Schedule();
                    }
                }
            }
        }

        /// <summary>True (the default) to tick repeatedly; false to tick once per start.</summary>
        public bool AutoReset
        {
            get { return _autoReset; }
            set
            {
                lock (_lock)
                {
                    _autoReset = value;
                    if (_enabled)
                    {
                        Schedule();
                    }
                }
            }
        }

        public bool Enabled
        {
            get
            {
                lock (_lock)
                {
                    return _enabled;
                }
            }
        }

        public void Start()
        {
            lock (_lock)
            {
                if (_disposed)
                {
                    throw new ObjectDisposedException(nameof(Timer));
                }

                _enabled = true;
                Schedule();
            }
        }

        public void Stop()
        {
            lock (_lock)
            {
                _enabled = false;
                _generation++;
                _timer?.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        public void Dispose()
        {
            lock (_lock)
            {
                _enabled = false;
                _disposed = true;
                _generation++;
                _timer?.Dispose();
                _timer = null;
            }
        }

        private void Schedule()
        {
            // The generation makes a tick already queued for an older schedule a no-op.
            var generation = ++_generation;
            var due = (long)Math.Ceiling(_interval);
            var period = _autoReset ? due : Timeout.Infinite;
            if (_timer == null)
            {
                _timer = new System.Threading.Timer(OnTick, generation, due, period);
            }
            else
            {
                _timer.Dispose();
                _timer = new System.Threading.Timer(OnTick, generation, due, period);
            }
        }

        private void OnTick(object state)
        {
            lock (_lock)
            {
                if (!_enabled || (int)state != _generation)
                {
                    return;
                }

                if (!_autoReset)
                {
                    _enabled = false;
                }
            }

            // As System.Timers.Timer does, an exception of a handler ends that tick, not the process.
            try
            {
                Elapsed?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception exception)
            {
                MvxTrace.Warning("Timer: a handler of Elapsed failed: {0}", exception.Message);
            }
        }
    }
}
