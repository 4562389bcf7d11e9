using System;
using System.Collections.Generic;

namespace OBSAFEN.Core
{
	/// <summary>
	/// Takes the registered ads out of a player position. An ad with a negative start counts back
	/// from the end of the stream and lasts until that end.
	/// </summary>
	public class MELVOTRAAdStreamPositionConverter : IXSUAdStreamPositionConverter
	{
		readonly List<MELVOTRATimeSpan> _ads = new List<MELVOTRATimeSpan>();

		public void ClearAds()
		{
			_ads.Clear();
		}

		public void RegisterAds(MELVOTRATimeSpan[] ads)
		{
			if (ads != null)
				_ads.AddRange(ads);
		}

		public TimeSpan ToContentPosition(TimeSpan playerPosition, TimeSpan playerDuration)
		{
			var adTime = TimeSpan.Zero;
			foreach (var ad in _ads)
			{
				var start = ad.StartTime < TimeSpan.Zero ? playerDuration + ad.StartTime : ad.StartTime;
				var end = ad.StartTime < TimeSpan.Zero ? playerDuration : ad.EndTime;
				if (start >= playerPosition)
					continue;
				// Inside an ad the content stands still at the ad's start.
				adTime += (playerPosition < end ? playerPosition : end) - start;
			}

			var contentPosition = playerPosition - adTime;
			return contentPosition < TimeSpan.Zero ? TimeSpan.Zero : contentPosition;
		}
	}
}
