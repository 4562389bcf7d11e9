/*
 * Terrestrial channel scanning: RequiresScan, a scan started from an lcns string that returns a
 * bool, and cancellation. It also looks up channels by lcn, logo URIs by channel id, EPG items in
 * a time window with a limit, and a playback config for a channel and asset.
 */
using System.Collections.Generic;

namespace Zenvimex.Core
{
	public interface ITVScanService
	{
		bool RequiresScan { get; }
		bool StartScan(string lcns);
		void CancelScan();
		List<TerrestrialChannel> GetTerrestrialChannels();
		string GetChannelLogoURI(long channelId);
		TerrestrialChannel TryGetChannel(string lcn);
		PlaybackConfigResponse GetDTVPlaybackConfigResponse(TerrestrialChannel tc, AssetBase asset);
		List<EPGItem> GetEPGItemsForChannel(Channel c, System.DateTime startTime, System.DateTime endTime, int limit);
	}
}
