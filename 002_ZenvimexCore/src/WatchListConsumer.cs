/*
 * Player-session consumer that saves viewing progress to the watch-list service. Playing states
 * start a repeating five-second timer. Stop, pause, timeshift and several casting states stop the
 * timer and save at once. Each save is throttled and computes a position/duration completion
 * ratio, then stores it on a background task. When that ratio exceeds the setup bundle's
 * ConsiderAssetComplete threshold, the next episode is stored as well. InitialiseAsync has to run
 * before saves, because it supplies the throttle, the services and the setup bundle they rely on.
 */
using System;
using System.Threading.Tasks;
using Cirrious.CrossCore;
using Phoenix.Core;

namespace Zenvimex.Core
{
	public class WatchListConsumer : BaseSessionConsumer, IWatchListConsumer
	{
		private Timer _progressTimer { get; set; }
		private IWatchListService _watchListService { get; set; }
		private IZenvimexSetupBundle _setupBundle { get; set; }
        private IZenvimexAPIService _apiService { get; set; }
        private PhxThrottle _throttle { get; set; }

        public override bool SupportsOfflineAssets()
		{
			return true;
		}

		public override async Task InitialiseAsync()
		{
			if (_throttle == null)
			{
				_throttle = new PhxThrottle(1000);
			}
			if (_watchListService == null)
			{
				_watchListService = Mvx.Resolve<IWatchListService>();
			}
			if (_apiService == null)
			{
				_apiService = Mvx.Resolve<IZenvimexAPIService>();
			}
			if (_setupBundle == null)
			{
				// Fetched only once. It supplies the ConsiderAssetComplete threshold that
				// UpdateRecentlyWatched compares against.
				_setupBundle = (IZenvimexSetupBundle) await _apiService.FetchSetupBundleAsync();
			}

			await base.InitialiseAsync();
		}

		void CreateProgressTimer()
		{
			// The timer is reused while it exists. StopProgressTimer disposes it and sets it to
			// null, so the next playing state builds a fresh one.
			if (_progressTimer == null)
			{
				_progressTimer = new Timer();
				_progressTimer.Interval = 5000;
				_progressTimer.AutoReset = true;
				_progressTimer.Elapsed += ProgressTimer_Elapsed;
			}
		}

		void StopProgressTimer()
		{
			if (_progressTimer != null)
			{
				_progressTimer.Elapsed -= ProgressTimer_Elapsed;
				_progressTimer.Stop();
				_progressTimer.Dispose();
				_progressTimer = null;
			}
		}

		void ProgressTimer_Elapsed(object sender, EventArgs e)
		{
            // Elapsed fires on a timer thread, and the save is passed to the background dispatcher
            // rather than run there.
            Mvx.Resolve<IPhxBackgroundThreadDispatcher>().RequestBackgroundThreadAction(() =>
            {
                UpdateRecentlyWatched();
            });
		}

		public override void ConsumeSessionStateChanged(PlayerSessionState state, IAsset assetInterface, PlaybackSessionInfo info)
		{
			switch (state) 
			{
				case PlayerSessionState.PLAYING:
				case PlayerSessionState.LAYER_PLAYING:
					// Both playing states start the timer, and a repeated playing state reuses the
					// timer that is already there.
					CreateProgressTimer();
					_progressTimer.Start();
					break;
				case PlayerSessionState.STOPPED:
                case PlayerSessionState.PAUSED:
                case PlayerSessionState.TIMESHIFT_PLAYING:
                case PlayerSessionState.CASTING_STARTED:
                case PlayerSessionState.CASTING_READY:
				case PlayerSessionState.CASTING_LOST:
					// The timer stops before the final save, so no timer tick races the save that
					// closes the session state.
					StopProgressTimer();
                    UpdateRecentlyWatched();
					break;
				case PlayerSessionState.BUFFERING:
				case PlayerSessionState.BUFFERING_COMPLETE:
				case PlayerSessionState.CASTING_TO_PROXY:
				case PlayerSessionState.CASTING_MIRRORING:
				case PlayerSessionState.CASTING_LOCAL:
				default:
				break;
			}
		}

		public async Task<bool> StoreNextEpisodeForAsset(AssetBase asset)
		{
            // Assets without a show id return false without calling the service.
            if (asset.ShowId == null)
            {
                return false;
            }
            // Resolved here as well because this can be called before InitialiseAsync has run.
            if(_watchListService == null)
            {
                _watchListService = Mvx.Resolve<IWatchListService>(); 
            }
            return await _watchListService.CalculateAndStoreNextEpisode(asset);
		}

        private void UpdateRecentlyWatched()
		{
            if(_throttle != null && _throttle.Throttled())
            {
                return;   
            }
			if (Player != null)
			{
				// Position and duration are captured now, so the background work uses the values
				// at call time. Example: 1,500,000 ms of 1,800,000 ms gives a ratio of about
				// 0.833.
				var cachedPosition = this.Player.Position;
				var cachedDuration = this.Player.Duration;

				double cachedCompletion = cachedPosition.TotalMilliseconds / cachedDuration.TotalMilliseconds;

                PhxTask.RunOnBackground(async () =>
                {
                    // With a zero duration the ratio above would be NaN or Infinity, so nothing is
                    // stored unless both values are positive.
                    if (cachedPosition.TotalMilliseconds > 0 && cachedDuration.TotalMilliseconds > 0)
                    {
                        var ws = Mvx.Resolve<IWatchListService>();
                        await ws.UpdateCompletionAsync(Asset, cachedCompletion);

                        if (cachedCompletion > _setupBundle.ConsiderAssetComplete)
                        {
                            await ws.CalculateAndStoreNextEpisode(Asset);
                        }
                    }
                });
			}
		}

		/// <summary>
		/// An app pause stops the timer without the final save that a session PAUSED state makes.
		/// </summary>
		public override void OnPause()
		{
			StopProgressTimer();
            base.OnPause();
		}

		public override void Cleanup()
		{
			StopProgressTimer();
			base.Cleanup();
		}
	}
}
