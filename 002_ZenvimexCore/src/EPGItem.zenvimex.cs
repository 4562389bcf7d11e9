using Phoenix.Core;

namespace Zenvimex.Core
{
    /// <summary>
    /// The programme data an asset is built from (AssetBase.Convert of a guide item).
    /// </summary>
    public partial class EPGItem
    {
        public string EventTitle { get; set; }
        public string ChannelId { get; set; }
        public ClassificationCategory Rating { get; set; }
    }
}
