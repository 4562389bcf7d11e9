/*
 * Resume screen that falls back to offline mode when the connection cannot be confirmed in time.
 * When the view becomes visible, a background task waits one second, tries to confirm the
 * connection and arms a one-shot ten-second timer. If that timer fires, SupportsOffline is cleared
 * and the offline flow worker runs. Hiding the view or calling Cleanup cancels the timer.
 * _timerLock serialises starting and cancelling, and _isVisible is checked under that lock so that
 * a view hidden during the one-second pause never gets a timer armed.
 */
using System;
using System.Threading.Tasks;
using Phoenix.Core;
using Zenvimex.API.Authentication;

namespace Zenvimex.Core
{
    public class AppResumeViewModel : OfflineViewModel
	{
        /// <summary>
        /// Ten seconds, so offline mode starts about eleven seconds after the view appears,
        /// counting the one-second pause, unless the timer is cancelled first.
        /// </summary>
        private const int OFFLINE_TIMEOUT_MS = 10000;

        private Timer _offlineTimer;
        private readonly IFlowFactory _flowFactory;
        private AsyncLock _timerLock = new AsyncLock();
        /// <summary>
        /// Written in the visibility callback and read by the Task.Run body, so volatile makes the
        /// latest value visible to that thread.
        /// </summary>
        private volatile bool _isVisible;

		public AppResumeViewModel(IAppCopySetter copySetter, IPlatformProperties platformProperties, IZenvimexAPIService apiService, IZenvimexAuthenticationSession authSession, IFlowFactory flowFactory)
            : base(copySetter, platformProperties, apiService, authSession)
		{
			_flowFactory = flowFactory;
		}

        public override string FlowName()
        {
            return "APPRESUMEFLOW";
        }

        protected override void ViewVisibilityChanged(bool becameVisible)
        {
            base.ViewVisibilityChanged(becameVisible);
            _isVisible = becameVisible;

            if (becameVisible)
            {
                Task.Run(async () =>
                {
                    // pause before announcing loading so the user gets something in case the connection is instant 
                    await Task.Delay(1 * 1000);
                    TryConfirmConnection();
                    StartOfflineTimer();
                });
            }
            else
            {
                CancelOfflineTimer();
            }
        }

        private async Task StartOfflineTimer()
        {
            using (var releaser = await _timerLock.LockAsync())
            {
                // The view may have been hidden during the one-second pause, and
                // CancelOfflineTimer may already have run, so no timer is armed then.
                if (!_isVisible)
                {
                    return;
                }
                // An existing timer is unhooked and disposed before being replaced, so only one
                // timer can ever trigger offline mode.
                if (_offlineTimer != null)
                {
                    _offlineTimer.Stop();
                    _offlineTimer.Elapsed -= OfflineTimer_Elapsed;
                    _offlineTimer.Dispose();
                }
                _offlineTimer = new Timer();
                // With AutoReset off, Elapsed fires at most once per start.
                _offlineTimer.AutoReset = false;
                _offlineTimer.Interval = OFFLINE_TIMEOUT_MS;
                _offlineTimer.Elapsed += OfflineTimer_Elapsed;
                _offlineTimer.Start();
            }
        }

        private async Task CancelOfflineTimer()
        {
            using (var releaser = await _timerLock.LockAsync())
            {
                if (_offlineTimer != null)
                {
                    _offlineTimer.Stop();
                    _offlineTimer.Elapsed -= OfflineTimer_Elapsed;
                    _offlineTimer.Dispose();
                    _offlineTimer = null;
                }
            }
        }

        private void OfflineTimer_Elapsed(object sender, EventArgs e)
        {
            EnterOfflineMode();
        }

        private async Task EnterOfflineMode()
        {
            this.SupportsOffline = false;
            await _flowFactory.ResolveFlowWorker<IOfflineFlowWorker>().ExecuteAsync();
        }

        public override void Cleanup()
        {
            CancelOfflineTimer();
            base.Cleanup();
        }
	}
}
