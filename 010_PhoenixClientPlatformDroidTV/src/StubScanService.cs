/*
 * ITVScanService implementation that does no work: it says no scan is needed, never starts one,
 * and answers every query with an empty or null result.
 */
using System;
using System.Collections.Generic;
using Phoenix.Core;
using Zenvimex.Core;

namespace Phoenix.Client.Platform.Droid.TV
{
    public class StubScanService : ITVScanService
    {
        public StubScanService()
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

        /// <summary>
        /// Each call builds a new default response rather than returning null.
        /// </summary>
        public PlaybackConfigResponse GetDTVPlaybackConfigResponse(TerrestrialChannel tc, AssetBase asset)
        {
            return new PlaybackConfigResponse();
        }

        public List<EPGItem> GetEPGItemsForChannel(Channel c, DateTime startTime, DateTime endTime, int limit)
        {
            // The range and limit arguments are ignored, and the list is always empty.
            return new List<EPGItem>();
        }

        public List<TerrestrialChannel> GetTerrestrialChannels()
        {
            return new List<TerrestrialChannel>();
        }

        public bool StartScan(string lcns)
        {
            // Reports failure for any lcns value, including null.
            return false;
        }

        public TerrestrialChannel TryGetChannel(string lcn)
        {
            // Null for every lcn, so no channel is ever found.
            return null;
        }
    }
}
