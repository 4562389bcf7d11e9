/*
 * Turns the raw player position into ad-aware values. It tracks the ad now playing from cuepoint
 * state events, works out the position inside that ad, and subtracts total ad length to get the
 * content duration. Configure must run with the cuepoint list to register ads with the converter
 * and sum their length. HandleCuepointStateChanged and SeekComplete then keep CurrentAd and the
 * watched-ad total in step with playback. Reset brings everything back to the unknown state, where
 * ContentPosition and ContentDuration read as zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace OBSAFEN.Core
{
	public class MELVOTRAStreamPositionManager : IXSUStreamPositionManager
	{
		#region Member variables
		IXSUTrace _log;
		IXSUAdStreamPositionConverter _positionConverter;
		List<MELVOTRATimeSpan> _adList;
		MELVOTRATimeSpan _currentAd;
		/// <summary>
		/// MinValue means the position is not yet known; ContentPosition returns zero until it is
		/// set.
		/// </summary>
		TimeSpan _playerPosition = TimeSpan.MinValue;
		TimeSpan _totalAdsDuration;
		TimeSpan _alreadyWatchedAdsDuration = TimeSpan.Zero;
		#endregion

		#region Properties
		public MELVOTRATimeSpan CurrentAd
		{  get { return _currentAd; }
			private set
			{
				Log("StreamPositionManager CurrentAd = {0}", value?.StartTime);
				_currentAd = value;
				// Clearing the current ad also puts AdPosition back to zero.
				if (_currentAd == null && AdPosition != TimeSpan.Zero)
					AdPosition = TimeSpan.Zero;
			}
		}

		public TimeSpan PlayerDuration { get; set; }

		public TimeSpan PlayerPosition
		{
			get { return _playerPosition; }
			set
			{
				_playerPosition = value;
				// AdPosition only updates while an ad is in progress and the position lies inside
				// it; otherwise it keeps its last value.
				if (_adInProgress)
				{
					if (IsPositionWithinTimeRange(CurrentAd, _playerPosition))
					{
						if (CurrentAd.StartTime >= TimeSpan.Zero)
						{
							AdPosition = _playerPosition - CurrentAd.StartTime;
						}
						else  // when start is a negative time value
						{
							// For an ad placed relative to the stream end, say a start of -30s, a
							// duration of 600s and a position of 580s, this gives 30 000 − 20 000
							// = 10 000 ms into the ad.
							AdPosition = TimeSpan.FromMilliseconds(
								-1d * CurrentAd.StartTime.TotalMilliseconds - (PlayerDuration.TotalMilliseconds -
								                                               _playerPosition.TotalMilliseconds)
							);
						}
					}
				}
			}
		}

		public TimeSpan AdPosition { get; private set; }

		public TimeSpan ContentPosition
		{
			get
			{
				if (PlayerPosition == TimeSpan.MinValue || PlayerDuration == TimeSpan.MinValue)
					return TimeSpan.Zero;

				return _positionConverter.ToContentPosition(PlayerPosition, PlayerDuration);
			}
		}

		public TimeSpan ContentDuration
		{
			get
			{
				if (PlayerDuration == TimeSpan.MinValue)
					return TimeSpan.Zero;

				// For example, a 600s stream with 60s of ads gives 540s of content.
				return PlayerDuration - _totalAdsDuration;
			}
		}

		bool _adInProgress { get { return CurrentAd != null; } }
		#endregion

		#region Constructors
		public MELVOTRAStreamPositionManager(IXSUTrace log, IXSUAdStreamPositionConverter positionConverter)
		{
			_log = log;
			_positionConverter = positionConverter;
		}
		#endregion

		#region Public Methods
		public void Configure(List<MELVOTRACuePoint> cuepoints)
		{
			_totalAdsDuration = TimeSpan.Zero;
			var allAds = cuepoints.OfType<MELVOTRATimeSpan>()?.Where(x => x.Id == MELVOTRACuepointId.AD && x.StartTime.Duration() >= TimeSpan.Zero);
			if (allAds != null && allAds.Any())
			{
				// An ad with a negative start counts the absolute start as its length (-30s gives
				// 30s) whatever its end; any other ad counts end minus start.
				_totalAdsDuration = allAds.Sum(x => ((x.StartTime < TimeSpan.Zero) ? x.StartTime.Duration() : x.EndTime - x.StartTime));
			}

			// The converter is cleared before registering, so each Configure call starts it from
			// its cleared state.
			_positionConverter.ClearAds();
			_positionConverter.RegisterAds(cuepoints.OfType<MELVOTRATimeSpan>()
			                               .Where(x => x.Id == MELVOTRACuepointId.AD)
			                               .ToArray());
		}

		public void Reset()
		{
			// CurrentAd is cleared first so that the PlayerPosition setter below skips the
			// ad-position math.
			CurrentAd = null;
			_totalAdsDuration = TimeSpan.Zero;
			_alreadyWatchedAdsDuration = TimeSpan.Zero;
			PlayerPosition = TimeSpan.MinValue;
			PlayerDuration = TimeSpan.MinValue;
			_adList = null;
			_positionConverter.ClearAds();
		}

		/// <summary>
		/// Sums end minus start over watched ads: top-level AD spans with a positive end at or
		/// before the position, plus each pod's watched ads. At 100s, ads 10–40s and 60–90s give
		/// 60s.
		/// </summary>
		void CalculateTotalAdsWatchedDuration()
		{
			if (_adList == null)
			{
				_alreadyWatchedAdsDuration = TimeSpan.Zero;
				return;
			}

			var playerPosition = PlayerPosition;
			List<MELVOTRATimeSpan> adsWatched = _adList.FindAll(x => x.EndTime > TimeSpan.Zero && x.EndTime <= playerPosition && x.Id == MELVOTRACuepointId.AD);
			var adPodList = _adList.FindAll(x => x is MELVOTRAAdPod);
			foreach (MELVOTRAAdPod adPod in adPodList)
				adsWatched.AddRange(adPod.GetAlreadyWatchedAds(playerPosition));

			TimeSpan totalWatchedDuration = TimeSpan.Zero;
			foreach (MELVOTRATimeSpan ad in adsWatched)
				totalWatchedDuration = totalWatchedDuration.Add(ad.EndTime - ad.StartTime);

			Log("StreamPositionManager alreadyWatchedDuration = {0}", totalWatchedDuration);
			_alreadyWatchedAdsDuration = totalWatchedDuration;
		}
		#endregion

		#region Cuepoint events
		public void HandleCuepointStateChanged(object sender, MELVOTRACuepointStateChangedArgs args)
		{
			var previousAd = CurrentAd;
			// Keeps only AD spans and pods from the event, which may be a cloned pending list.
			_adList = args.Cuepoints.OfType<MELVOTRATimeSpan>()?.ToList().FindAll(x => x.Id == MELVOTRACuepointId.AD || x is MELVOTRAAdPod);
			if (_adList != null)
			{
				// A top-level STARTING ad wins; failing that, the first STARTING ad found inside a
				// pod is used. If neither exists, CurrentAd keeps its previous value.
				MELVOTRATimeSpan currentAd = _adList.Find(x => x.State == OBSAFENCuepointState.STARTING);
				if (currentAd != null)
				{
					CurrentAd = currentAd;
				}
				else
				{	// look in adpod list for current ad
					var currentAdInAdPod = MELVOTRAAdPod.GetAdFromAdPodList(_adList.OfType<MELVOTRAAdPod>(), x => x.State == OBSAFENCuepointState.STARTING);
					if (currentAdInAdPod != null)
						CurrentAd = currentAdInAdPod;
				}

				// current ad should not change if the seek was made in the middle of an ad
				// set to null if the seek is at the end of the ad
				if (previousAd != null && CurrentAd.EndTime == previousAd.EndTime)
				{
					// look if one ad or more are ended, to set current ad to null
					var endingAd = _adList.Find(x => x.EndTime == CurrentAd.EndTime && x.State == OBSAFENCuepointState.ENDING);
					// The pod search matches an ENDING ad in any pod that ends with the current ad.
					var endingAdInAdPod = MELVOTRAAdPod.GetAdFromAdPodList(_adList.OfType<MELVOTRAAdPod>(), x => x.EndTime == CurrentAd.EndTime && x.State == OBSAFENCuepointState.ENDING);
					if (endingAd != null || endingAdInAdPod != null)
					{
						CurrentAd = null;
					}
				}

				// Runs on every event, even when the current ad did not change.
				CalculateTotalAdsWatchedDuration();
			}
		}
		#endregion

		#region Seek
		public void SeekComplete(TimeSpan playerPosition)
		{
			// The setter runs first, so AdPosition and the watched total both use the new
			// position.
			PlayerPosition = playerPosition;
			CalculateTotalAdsWatchedDuration();
		}
		#endregion

		#region private helpers 
		bool IsPositionWithinTimeRange(MELVOTRATimeSpan timeRange, TimeSpan position)
		{
			// Unlike the manager's check, the end is inclusive here; a negative start still
			// waits for a known duration.
			return (position >= timeRange.StartTime && position <= timeRange.EndTime) || (
								timeRange.StartTime.TotalMilliseconds < 0 && //this is a negative AD
								PlayerDuration != TimeSpan.MinValue &&
								PlayerDuration + timeRange.StartTime < position
							  );
		}
		#endregion

		/// <summary>
		/// Does nothing when there is no trace or when logging is turned off globally.
		/// </summary>
		protected void Log(string fmt, params object[] parameters)
		{
			if (_log == null || !MELVOTRA.LoggingEnabled)
				return;

			_log.Trace(fmt, parameters);
		}
	}
}
