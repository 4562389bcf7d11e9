/*
 * Records how far an asset has been played, so the continue-watching service can resume it and
 * store the next episode. Player state changes start or stop a repeating timer, and every path
 * ends in UpdateRecentlyWatched, which snapshots position and duration and then stores the
 * completion ratio on a background task. InitialiseAsync must run first, because the timer
 * interval and the completion threshold come from the setup bundle it loads. Cleanup disposes the
 * seek throttle and the timer, and after that seeks are ignored.
 */
using System.Threading.Tasks;
using MvvmCross.Platform;
using OBSAFEN.Core;
using System;
using Phoenix.Core;

namespace Zenvimex.Core
{
    public class ContinueWatchingConsumer : BaseSessionConsumer, IContinueWatchingConsumer
    {
        #region IZenvimexAssetPlayerSessionConsumer.

        public override bool SupportsOfflineAssets() => true;

        /// <summary>
        /// Window of the tail throttle that gates the progress update after a seek.
        /// </summary>
        private const int SEEK_THROTTLE_MS = 5000;

        private Timer _progressTimer { get; set; }

        private IContinueWatchingService _continueWatchingService { get; set; }

        private IZenvimexSetupBundle _setupBundle { get; set; }

        private IZenvimexAPIService _apiService { get; set; }

        private PhxThrottle _throttle { get; set; }

        private PhxTailThrottle _seekThrottle { get; set; }

        #endregion
        #region OBSAFENConsumer.

        public override async Task InitialiseAsync()
        {
            if (_throttle == null)
            {
                // One throttle guards UpdateRecentlyWatched for the timer, state changes and seeks
                // alike.
                _throttle = new PhxThrottle(1000);
            }

            if (_seekThrottle == null)
            {
                _seekThrottle = new PhxTailThrottle(SEEK_THROTTLE_MS);
            }

            if (_continueWatchingService == null)
            {
                _continueWatchingService = Mvx.Resolve<IContinueWatchingService>();
            }

            if (_apiService == null)
            {
                _apiService = Mvx.Resolve<IZenvimexAPIService>();
            }

            if (_setupBundle == null)
            {
                // Loaded once and kept, so later calls skip the fetch.
                var setupBundle = await _apiService.FetchSetupBundleAsync();
                _setupBundle = (IZenvimexSetupBundle)setupBundle;
            }

            await base.InitialiseAsync();
        }
        #endregion
        #region Methods.

        private void CreateProgressTimer()
        {
            // Created once and reused, so repeated Progress or Resumed states only restart it.
            if (_progressTimer == null)
            {
                _progressTimer = new Timer();
                _progressTimer.Interval = _setupBundle.ContinueWatchingProgressCompletionIntervalInMS;
                _progressTimer.AutoReset = true;
                _progressTimer.Elapsed += ProgressTimer_Elapsed;
            }
        }

        private void StopProgressTimer()
        {
            if (_progressTimer != null)
            {
                // Because the handler is detached, the timer disposed and the field cleared, the
                // next playing state builds a fresh timer.
                _progressTimer.Elapsed -= ProgressTimer_Elapsed;
                _progressTimer.Stop();
                _progressTimer.Dispose();
                _progressTimer = null;
            }
        }

        private void ProgressTimer_Elapsed(object sender, EventArgs e)
        {
            // The tick only queues the update on a background thread; the throttle still decides
            // whether it runs.
            Mvx.Resolve<IPhxBackgroundThreadDispatcher>().RequestBackgroundThreadAction(() =>
                                                                                        {
                                                                                            UpdateRecentlyWatched();
                                                                                        });
        }

        public override void ConsumeSessionStateChanged(PlayerSessionState state,
                                                        IAsset assetInterface,
                                                        PlaybackSessionInfo info)
        {
            // States not listed leave the timer and stored progress untouched.
            switch (state)
            {
                case PlayerSessionState.Progress:
                case PlayerSessionState.Resumed:
                  // Playing states record progress at once, then on every timer tick.
                  UpdateRecentlyWatched();
                    CreateProgressTimer();
                   _progressTimer?.Start();
                    break;

                case PlayerSessionState.Idle:
                case PlayerSessionState.Complete:
                case PlayerSessionState.FinishPlaying:
                    // Ending states stop the timer without a final update.
                    StopProgressTimer();
                    break;

                case PlayerSessionState.Buffering:
                case PlayerSessionState.Buffered:
                case PlayerSessionState.Paused:
                    // Stalled or paused states stop the timer and record the position once.
                    StopProgressTimer();
                    UpdateRecentlyWatched();
                    break;
            }
        }
        #endregion

        #region API

        /// <summary>
        /// Returns false without storing anything when ShowId is not set; a null asset throws.
        /// </summary>
        public async Task<bool> StoreNextEpisodeForAsset(AssetBase asset)
        {
            // Checked before the service is resolved, so an asset with no show never reaches it.
            if(asset.ShowId == null)
                return false;

            if(_continueWatchingService == null)
                _continueWatchingService = Mvx.Resolve<IContinueWatchingService>();

            return await _continueWatchingService.CalculateAndStoreNextEpisode(asset);
        }

        private void UpdateRecentlyWatched()
        {
            if (_throttle != null && _throttle.Throttled())
            {
                return;
            }

            if (Player != null)
            {
                // Cache off the player volatiles

                TimeSpan cachedPosition = Player.Position;
                // Read once here so the background task works on fixed values.
                TimeSpan cachedDuration = Player.Duration;

                // For Live and LINEAR contents, we'll calculate the elapsed time.
                // As all these type of content shows program starting from the beginning.

                if (Asset.isLiveEvent || Asset.ContentType == ContentItemType.LINEAR)
                {
                    // Live and linear positions come from wall-clock time. With now at 20:30,
                    // player duration 2:00 and position 1:50, the offset is 20:20. A start of
                    // 20:00 then gives 20 minutes, and an asset duration of 3600 seconds gives a
                    // completion of about 0.33.
                    DateTime offset = (DateTime.Now - (Player.Duration - Player.Position)).ToLocalTime();
                    cachedPosition = (offset - Asset.StartsAt.ToLocalTime());
                    cachedDuration = TimeSpan.FromSeconds(Asset.Duration);
                }

                double cachedCompletion = cachedPosition.TotalMilliseconds / cachedDuration.TotalMilliseconds; 

                PhxTask.RunOnBackground(async () =>
                        {
                            // Nothing is stored for a negative position or a zero duration, such
                            // as a live asset that has not yet started.
                            if (cachedPosition.TotalMilliseconds >= 0 && cachedDuration.TotalMilliseconds > 0)
                            {
                                await _continueWatchingService.UpdateCompletionAsync(Asset, cachedCompletion);
                                // Above the bundle's completion threshold, the next episode is
                                // also worked out and stored.
                                if (cachedCompletion > _setupBundle.ConsiderAssetComplete)
                                {
                                   await _continueWatchingService.CalculateAndStoreNextEpisode(Asset);   
                                }
                            }
                        });
            }
        }

        public override void ConsumeSeekComplete(TimeSpan target, TimeSpan actual)
        {
            // Without a throttle, before initialisation or after Cleanup, the seek is dropped,
            // including the base call.
            if (_seekThrottle == null)
            {
                return;
            }
            _seekThrottle.TailRun(() =>
                                  {
                                      if (Player != null)
                                      {
                                          // Only a ready player records progress after a seek.
                                          if (Player.Status == MELVOTRAPlayerStatus.Ready)
                                          {
                                              UpdateRecentlyWatched();
                                          }
                                      }
                                  });
            base.ConsumeSeekComplete(target, actual);
        }

        public override void OnPause()
        {
            // Stops periodic updates; the next Progress or Resumed state creates a new timer.
            StopProgressTimer();
            base.OnPause();
        }

        public override void Cleanup()
        {
            if (_seekThrottle != null)
            {
                // Clearing the field makes later seek notifications return early.
                _seekThrottle.Dispose();
                _seekThrottle = null;
            }

            StopProgressTimer();
            base.Cleanup();
        }
        #endregion
    }
}
