using System;

namespace OBSAFEN.Core
{
	/// <summary>
	/// Converts a position on the player timeline, which holds the ads, to a position in the
	/// content alone.
	/// </summary>
	public interface IXSUAdStreamPositionConverter
	{
		void ClearAds();
		void RegisterAds(MELVOTRATimeSpan[] ads);
		TimeSpan ToContentPosition(TimeSpan playerPosition, TimeSpan playerDuration);
	}
}
