/*
 * Do-nothing implementation of the TV scan service: it never needs or starts a scan, and each
 * query returns an empty list, an empty string, an empty response or null.
 */
using System;
using System.Collections.Generic;
using Zenvimex.Core;

namespace Zenvimex.Play.Droid
{
	public class PlayATVScanService : ITVScanService
	{
		public PlayATVScanService()
		{
		}

		public bool RequiresScan 
		{
			get
			{
				return false;
			}
		}

		public void CancelScan()
		{
		}

		public string GetChannelLogoURI(long channelId)
		{
			return string.Empty;
		}

		public PlaybackConfigResponse GetDTVPlaybackConfigResponse(TerrestrialChannel tc, AssetBase asset)
		{
			return new PlaybackConfigResponse();
		}

		public List<EPGItem> GetEPGItemsForChannel(Channel c, DateTime startTime, DateTime endTime, int limit)
		{
			return new List<EPGItem>();
		}

		public List<TerrestrialChannel> GetTerrestrialChannels()
		{
			return new List<TerrestrialChannel>();
		}

		public bool StartScan(string lcns)
		{
			return false;
		}

		public TerrestrialChannel TryGetChannel(string lcn)
		{
			// Returns null for every lcn because no channels are ever held.
			return null;
		}
	}
}
