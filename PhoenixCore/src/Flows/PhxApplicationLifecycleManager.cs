using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Platform;

namespace Phoenix.Core
{
    /// <summary>
    /// Passes each life-cycle event to the registered callbacks, one after another in the order
    /// they were registered; a callback that throws is logged and the others still run. Sleep and
    /// resume reach the callbacks only once app setup has succeeded, since the services behind
    /// them are not ready before. Also tracks the screen state the host reports.
    /// </summary>
    public partial class PhxApplicationLifecycleManager : IApplicationLifecycleManager
    {
        private readonly object _gate = new object();
        private readonly List<IApplicationLifecycleCallbacks> _callbacks = new List<IApplicationLifecycleCallbacks>();
        private DateTime _screenOffTimeUTC = DateTime.MinValue;

        /// <summary>
        /// The state the host last reported.
        /// </summary>
        protected ScreenState _screenState = ScreenState.Unknown;

        /// <summary>
        /// How long the screen was off before it last came on; zero until it has been off once.
        /// </summary>
        protected TimeSpan _screenTransitionDelta = TimeSpan.Zero;

        public PhxApplicationLifecycleManager()
        {
            ScreenStateTransitionSource = new TaskCompletionSource<bool>();
        }

        /// <summary>
        /// Completes when the screen comes on; replaced by a pending one when it goes off, so a
        /// resume can wait briefly for the screen event that goes with it.
        /// </summary>
        protected TaskCompletionSource<bool> ScreenStateTransitionSource { get; private set; }

        /// <summary>
        /// Set once OnSetupAsync has run.
        /// </summary>
        protected bool IsSetup { get; private set; }

        /// <summary>
        /// A callback registered twice is kept once.
        /// </summary>
        public void RegisterApplicationLifecycleCallbacks(IApplicationLifecycleCallbacks callbacks)
        {
            if (callbacks == null)
            {
                return;
            }

            lock (_gate)
            {
                if (!_callbacks.Contains(callbacks))
                {
                    _callbacks.Add(callbacks);
                }
            }
        }

        public virtual Task OnInitialiseAsync()
        {
            return NotifyCallbacksAsync(callbacks => callbacks.OnApplicationInitialiseAsync());
        }

        public virtual Task OnStartAsync()
        {
            return NotifyCallbacksAsync(callbacks => callbacks.OnApplicationStartAsync());
        }

        public virtual Task OnSetupAsync()
        {
            IsSetup = true;
            return Task.CompletedTask;
        }

        public virtual Task OnSleepAsync()
        {
            if (!IsSetup)
            {
                return Task.CompletedTask;
            }
            return NotifyCallbacksAsync(callbacks => callbacks.OnApplicationPauseAsync());
        }

        public virtual Task OnResumeAsync()
        {
            if (!IsSetup)
            {
                return Task.CompletedTask;
            }
            return NotifyCallbacksAsync(callbacks => callbacks.OnApplicationResumeAsync());
        }

        public virtual void OnScreenOn()
        {
            TaskCompletionSource<bool> source;
            lock (_gate)
            {
                _screenTransitionDelta = _screenOffTimeUTC == DateTime.MinValue
                    ? TimeSpan.Zero
                    : DateTime.UtcNow - _screenOffTimeUTC;
                _screenState = ScreenState.Unlocked;
                source = ScreenStateTransitionSource;
            }
            source.TrySetResult(true);
        }

        public virtual void OnScreenOff()
        {
            lock (_gate)
            {
                _screenOffTimeUTC = DateTime.UtcNow;
                _screenState = ScreenState.Locked;
                if (ScreenStateTransitionSource.Task.IsCompleted)
                {
                    ScreenStateTransitionSource = new TaskCompletionSource<bool>();
                }
            }
        }

        /// <summary>
        /// Stops the callbacks, then asks the host to end the app. Returns at once; the exit
        /// follows on a worker thread.
        /// </summary>
        public virtual void ForceExitApp()
        {
            Task.Run(async () =>
            {
                await NotifyCallbacksAsync(callbacks => callbacks.OnApplicationStopAsync());

                INativeApplicationLifecycle nativeLifecycle;
                if (Mvx.TryResolve<INativeApplicationLifecycle>(out nativeLifecycle))
                {
                    nativeLifecycle.Exit(0);
                }
            });
        }

        protected async Task NotifyCallbacksAsync(Func<IApplicationLifecycleCallbacks, Task> notification)
        {
            IApplicationLifecycleCallbacks[] callbacks;
            lock (_gate)
            {
                callbacks = _callbacks.ToArray();
            }

            foreach (var callback in callbacks)
            {
                try
                {
                    var task = notification(callback);
                    if (task != null)
                    {
                        await task;
                    }
                }
                catch (Exception exception)
                {
                    Mvx.Error("Lifecycle callback {0} failed: {1}", callback.GetType().Name, exception.Message);
                }
            }
        }
    }
}
