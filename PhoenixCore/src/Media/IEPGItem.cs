using System;

namespace Phoenix.Core
{
    /// <summary>
    /// One programme in the guide. ChannelAssetId is the asset id of its channel, Tag the
    /// channel's code. Times are UTC.
    /// </summary>
    public interface IEPGItem
    {
        string EventId { get; }
        string EventTitle { get; }
        string ChannelAssetId { get; }
        string ChannelId { get; }
        string Tag { get; }
        DateTime StartTimeUTC { get; }
        DateTime EndTimeUTC { get; }
    }
}
