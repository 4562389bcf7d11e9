/*
 * Player view model for live and on-demand playback. Setting Asset refreshes the title and
 * duration text and then, on a background task, gives the asset to each asset session consumer,
 * together with its show asset when one is fetched, and asks watch-list consumers to store the
 * next episode. Player_Playing refreshes position and duration text on the main thread and records
 * the first position and duration. On live streams it also starts EPG monitoring.
 * CheckIfAdInProgress compares the player position with the config's scrub-prevention windows to
 * drive the ad state and the title.
 */
using System;
using System.Threading.Tasks;
using Zenvimex.API.Authentication;
using Cirrious.CrossCore;
using Phoenix.Core;
using System.Collections.Generic;
using Phoenix.Core.Lists;
using Cirrious.MvvmCross.Plugins.Messenger;
using Zenvimex.Core.ViewModels.Player.v2;

namespace Zenvimex.Core
{
	public class GoPlayerViewModel : BasePlayerViewModel
	{
		private readonly IFormattedTextFactory _formattedTextFactory;
		private IWatchListService _watchListService;

		public GoPlayerViewModel(IZenvimexAPIService apiService, IAppCopySetter copySetter, IPlatformProperties platformProperties, IZenvimexAuthenticationSession authSession, ITimeService timeService, IFormattedTextFactory formattedTextFactory, IMvxMessenger messageHub)
			: base(apiService, copySetter, platformProperties, authSession, timeService, messageHub)
		{
			_formattedTextFactory = formattedTextFactory;
			_watchListService = Mvx.Resolve<IWatchListService>();
		}

		public override AssetBase Asset
		{
			get
			{
				return _asset;
			}
			set
			{
				_asset = value;
				this.RaisePropertyChanged(() => Asset);

				AssetTitle = _formattedTextFactory.FormatText(AssetTextFormatter.REGISTER_ID, AssetTextFormatter.EPISODE_FORMAT, _asset);

				string time;

				// Live streams show how far behind the live edge the scrub position is, while
				// other behaviours show the asset's full length.
				if (CurrentPlayerBehaviour == PlayerBehaviour.GO_LIVE && Player != null)
				{
					try
					{
						// A Player.Duration of TimeSpan.MinValue counts as unknown and becomes
						// zero, which leads to the "--:--" placeholder.
						var duration = (Player.Duration != TimeSpan.MinValue) ? Player.Duration : TimeSpan.Zero;

						if (duration == TimeSpan.Zero || ScrubPosition == TimeSpan.MinValue)
						{
							time = "--:--";
						}
						else
						{
							// Example: duration 3,600,000 ms and scrub 3,000,000 ms give a span of
							// -600,000 ms, ten minutes behind live, formatted and prefixed with
							// "-". Within ten seconds of the end the text is "Live" instead.
							time = IsStreamAtLivePosition ? "Live" : "-" + ZenvimexPlayerUtil.FormatTimeSpan(TimeSpan.FromMilliseconds(-duration.TotalMilliseconds + this.ScrubPosition.TotalMilliseconds));
						}
					}
					catch (Exception)
					{
						// Any exception raised while reading player state leaves the placeholder
						// text instead of leaving the setter early.
						time = "--:--";
					}
				}
				else
				{
					// Asset.Duration is in seconds here, so 1800 is formatted as a thirty-minute
					// span.
					time = (_asset != null) ? ZenvimexPlayerUtil.FormatTimeSpan(TimeSpan.FromSeconds(_asset.Duration)) : "--:--";
				}

				var durationDefinition = new ContentDefinition().WithFragment(FragmentDefinition.DefaultFragmentDefinition().WithFontColor(Phoenix.Core.Color.White).WithFontSize(-1).WithText(time));
				DurationText = new PhxFormattedText().WithContentDefinition(durationDefinition);

				OnAssetChanged();

				// Consumer updates only run for a non-null asset, and they run off the calling
				// thread because the show fetch is awaited.
				if (value != null)
				{
					Task.Run(() =>
					{
						ObtainSessionConsumers(async (List<IPlayerSessionConsumer> consumers) =>
					    {
							// get out the IZenvimexAssetPlayerSessionConsumers and set the asset for them
							AssetBase show = null;
							// We do not need to set the show asset if the asset doesn't have a show id 
                            //  or the asset is a live event to avoid switch call
							if (!string.IsNullOrEmpty(value.ShowId) && !value.isLiveEvent)
							{
								show = await _zenvimexApiService.FetchShowAsset(value.ShowId, ContentSource.SWITCH);
							}

							// A consumer can implement both interfaces. Asset consumers get the
							// asset and the show, which stays null when no fetch was made.
							foreach (IPlayerSessionConsumer consumer in consumers)
							{
								if (consumer is IZenvimexAssetPlayerSessionConsumer)
								{
									(consumer as IZenvimexAssetPlayerSessionConsumer).Asset = value;
									(consumer as IZenvimexAssetPlayerSessionConsumer).ShowAsset = show;
								}

								if (consumer is IWatchListConsumer)
								{
                                    if (!string.IsNullOrEmpty(Asset.ShowId))
                                    {
                                        await (consumer as IWatchListConsumer).StoreNextEpisodeForAsset(value);
                                    }
								}
							}
						});
					});
				}
			}
		}

        protected override void InitialiseConsumers()
        {
            base.InitialiseConsumers();

            // add watchlist 
            EnsureSingleInstanceConsumer<IWatchListConsumer>();
        }

		/// <summary>
		/// Gives the current Asset to asset consumers only. Unlike the Asset setter, it sets no
		/// show asset and stores no next episode.
		/// </summary>
		protected override async Task InitialiseConsumersForSession()
		{
			ObtainSessionConsumers((List<IPlayerSessionConsumer> consumers) => {
					    // get out the IZenvimexAssetPlayerSessionConsumers and set the asset for them
						foreach (IPlayerSessionConsumer consumer in consumers)
						{
							if (consumer is IZenvimexAssetPlayerSessionConsumer)
							{
								(consumer as IZenvimexAssetPlayerSessionConsumer).Asset = Asset;
							}
						}
					});
		}

		public override PhxCommand<TimeSpan> ScrubPositionChangedCommand
		{
			get
			{
				// Created once and then reused. Each call marks the user as scrubbing, so
				// Player_Playing stops overwriting ScrubPosition with the player's position.
				if (_scrubPositionChangedCommand == null)
				{
					_scrubPositionChangedCommand = new PhxCommand<TimeSpan>((obj) =>
					{
						IsUserScrubbing = true;
						ScrubPosition = obj;
					});
				}

				return _scrubPositionChangedCommand;
			}
		}

        /// <summary>
        /// True when the scrub position is within 10,000 ms of the end. It uses Player.Duration
        /// when known and otherwise Asset.Duration in seconds times 1000. Example: a 600 s asset
        /// and scrub 592,000 ms give 592,000 &gt;= 590,000, so true.
        /// </summary>
        public bool IsStreamAtLivePosition
        {
            get
            {
                if(Player.Duration != TimeSpan.MinValue)
                {
                    return (ScrubPosition.TotalMilliseconds >= Player.Duration.TotalMilliseconds - 10000);
                }
                else
                {
                    return (ScrubPosition.TotalMilliseconds >= (Asset.Duration * 1000) - 10000);
                }
            }
        }

		protected override void Player_Playing(object sender, EventArgs e)
		{
			if (Player != null)
			{
				// Nothing is updated until the player reports both a positive position and a
				// positive duration.
				if (Player.Position.TotalMilliseconds > 0)
				{
					if (Player.Duration.TotalSeconds > 0)
					{	
						// Text and position updates are posted to the main thread. Player is
						// checked again there because it may have become null before the action
						// runs.
						PhxTask.RunOnMainThread(() =>
						{
							if (Player != null)
							{
								if (CurrentPlayerBehaviour == PlayerBehaviour.GO_LIVE)
								{
									var duration = (Player.Duration != TimeSpan.MinValue) ? Player.Duration : TimeSpan.Zero;

									DurationText = new PhxFormattedText().WithContentDefinition(
										new ContentDefinition()
										.WithFragment(FragmentDefinition.DefaultFragmentDefinition()
													  .WithText(IsStreamAtLivePosition ? "Live" : "-" + ZenvimexPlayerUtil.FormatTimeSpan(TimeSpan.FromMilliseconds(-duration.TotalMilliseconds + this.ScrubPosition.TotalMilliseconds)))
													  .WithFontColor(Phoenix.Core.Color.White)
													  .WithFontSize(-1)));
								}

								if (!IsUserScrubbing)
								{	
									ScrubPosition = Player.Position;
								}

								ContentDefinition contentDefinition = new ContentDefinition().WithFragment(FragmentDefinition.DefaultFragmentDefinition().WithText(ZenvimexPlayerUtil.FormatTimeSpan(TimeSpan.FromMilliseconds(this.ScrubPosition.TotalMilliseconds))).WithAlignment("right").WithFontColor(Phoenix.Core.Color.White).WithFontSize(-1));
								this.PositionText = new PhxFormattedText().WithContentDefinition(contentDefinition);
								
								// For non-live content the controls are shown in the last five
								// seconds. Example: duration 1,800,000 ms and position 1,796,000
								// ms leave 4,000 ms, which is less than 5,000, so the controls
								// become visible.
								var controlsShowTime = 5000;

								if (CurrentPlayerBehaviour != PlayerBehaviour.GO_LIVE)
								{
									if((Player.Duration.TotalMilliseconds - Player.Position.TotalMilliseconds) < controlsShowTime)
									{
										this.AreControlsVisible = true;

									}
								}

                                CheckIfAdInProgress();
							}
						});

						// EPG monitoring applies only to live streams and is skipped while a seek
						// is still pending.
						if (CurrentPlayerBehaviour == PlayerBehaviour.GO_LIVE)
						{
							if (Player.Position.TotalMilliseconds > 0 || LastInitialisedPosition != TimeSpan.MinValue)
							{
								if (!WaitingForSeekComplete)
								{
									ProcessLiveEPGMonitoringAsync(false);
								}
							}  
						}

						// Set only once: catch-up records the position where playback started, and
						// other behaviours record the duration.
						if(LastInitialisedPosition == TimeSpan.MinValue)
						{	
							LastInitialisedPosition = CurrentPlayerBehaviour == PlayerBehaviour.CATCH_UP ? Player.Position : Player.Duration;
						}

						if (PlayerDuration != Player.Duration)
						{
							// Only positive durations are stored, so an unknown or zero duration
							// never replaces a known one.
							if(Player.Duration.TotalMilliseconds > 0)
							{
								PlayerDuration = Player.Duration;
							}
						}

						CheckConfigExpiry();
					}
				}
			}
		}

        /// <summary>
        /// Each ScrubPreventionList entry is a window of start and end times in milliseconds, and a
        /// negative value counts back from Player.Duration. Example: with duration 1,800,000 ms,
        /// the entry (-30000, -1) covers 1,770,000 to 1,799,999 ms. The first window that contains
        /// the position ends the search.
        /// </summary>
        protected override void CheckIfAdInProgress()
        {
            if (_config == null)
                return;
           
		    if (_config.ScrubPreventionList == null)
                return;

            var _isAdInProgress = false; 
            

            foreach (var ScrubPreventItem in _config.ScrubPreventionList)
            {
                var adStartTime = ScrubPreventItem.Item1;
                var adEndTime = ScrubPreventItem.Item2;
                var isNegativeTime = adEndTime < 0;

                if (adStartTime < 0)
                {
                    adStartTime = Player.Duration.TotalMilliseconds + adStartTime;
                }
                if (adEndTime < 0)
                {
                    adEndTime = Player.Duration.TotalMilliseconds + adEndTime;
                }

                if(Player != null)
                {
                    if (Player.Position.TotalMilliseconds >= adStartTime)
                    {
                        if (Player.Position.TotalMilliseconds <= adEndTime)
                        {
                            // The state and title change only on entering an ad. A window starting
                            // at 0 gives END_ON, a negative end gives END_AUTO, and any other
                            // window gives AUTO.
                            if (!IsAdInProgress)
                            {
                                // set state to begin 
                                if (adStartTime == 0)
                                {
                                    CurrentAdState = AdStatus.END_ON;
                                }
                                else if (isNegativeTime)
                                {
                                    // ad state is not changed properly so manually changing it because of it's contexted to end of the asset
                                    CurrentAdState = AdStatus.END_AUTO;
                                }
                                else
                                {
                                    CurrentAdState = AdStatus.AUTO;
                                }

                                AssetTitle = new PhxFormattedText("ADVERTISEMENT");
                            }

                            _isAdInProgress = true;
                            break;
                        }
                    }
                }
            }

            // On leaving an ad, the state moves to the next AdStatus value, which the code treats
            // as the end state of the ad that was playing, and the episode title is rebuilt.
            if (!_isAdInProgress && IsAdInProgress)
            {
                // Pass - change state to end
                CurrentAdState = CurrentAdState + 1;

                // ad is done and back to normal so need to reset the asset title 
                AssetTitle = _formattedTextFactory.FormatText(AssetTextFormatter.REGISTER_ID, AssetTextFormatter.EPISODE_FORMAT, _asset);
            }
            else if (!IsAdInProgress && CurrentAdState != AdStatus.OFF)
            {
                // There's no ad needs to be played so set the ad state to off
                CurrentAdState = AdStatus.OFF;
            }
        }
	}
}
