using Zenvimex.Core;

namespace Phoenix.Core
{
    /// <summary>
    /// A change of the programme airing on one channel: what airs now, and what aired before.
    /// </summary>
    public class EPGChange
    {
        public EPGChange(string channelCode, EPGItem now, EPGItem previous = null)
        {
            ChannelCode = channelCode;
            Now = now;
            Previous = previous;
        }

        public string ChannelCode { get; private set; }
        public EPGItem Now { get; private set; }
        public EPGItem Previous { get; private set; }
    }
}
