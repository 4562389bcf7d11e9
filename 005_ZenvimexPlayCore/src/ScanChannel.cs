/*
 * Holds a scanned channel's id, LCN and slot number as strings.
 */
namespace Zenvimex.Play.Core
{
    public class ScanChannel
    {
        public string ChannelId { get; set; }
        public string LCN { get; set; }
        public string SlotNumber { get; set; }
    }
}
