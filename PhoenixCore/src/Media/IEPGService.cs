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
