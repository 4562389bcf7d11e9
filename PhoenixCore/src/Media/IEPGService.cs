using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Phoenix.Core
{
    /// <summary>
    /// The programme guide. Announces guide changes with an EPGChangeMessage.
    /// </summary>
    public interface IEPGService
    {
        /// <summary>
        /// True once a guide has been loaded (from the server or from the copy kept on the device).
        /// </summary>
        bool EPGIsLoaded { get; }

        /// <summary>
        /// Fetches the guide from the server and announces what changed. A failed fetch keeps the
        /// guide loaded before.
        /// </summary>
        Task RefreshEPGAsync();

        /// <summary>
        /// Announces the programmes airing now on every channel again (after the channel list
        /// changed), without waiting; failures are only traced.
        /// </summary>
        void SafePublishEPG();

        /// <summary>
        /// Programmes of one channel (by channel id) that overlap the range.
        /// </summary>
        Task<List<IEPGItem>> GetAssetsForChannelWithinRange(string channelId, DateTime start, DateTime end);

        /// <summary>
        /// Programmes of one channel (by channel code) that overlap the range.
        /// </summary>
        Task<List<IEPGItem>> GetAssetsForChannelByCodeWithinRange(string code, DateTime start, DateTime end);

        /// <summary>
        /// The programme airing at the time on each channel, by channel asset id.
        /// </summary>
        Task<List<IEPGItem>> GetAssetsForChannelsAtTimeAsync(DateTime dateTime, params string[] channelIds);

        /// <summary>
        /// The programme airing at the time on each channel, by channel code.
        /// </summary>
        Task<List<IEPGItem>> GetAssetsForChannelsWithCodesAtTimeAsync(DateTime dateTime, params string[] channelCodes);
    }
}
