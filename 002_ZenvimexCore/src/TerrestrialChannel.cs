namespace Zenvimex.Core
{
    /// <summary>
    /// A channel found by the TV tuner's scan, as the TV provider lists it. LCN is the logical
    /// channel number that matches it with the headend's channels.
    /// </summary>
    public partial class TerrestrialChannel
    {
        public string InputId { get; set; }
        public long Id { get; set; }
        public string Type { get; set; }
        public string ServiceType { get; set; }
        public int OriginalNetworkId { get; set; }
        public int TransportStreamId { get; set; }
        public int ServiceId { get; set; }
        public string DisplayNumber { get; set; }
        public string DisplayName { get; set; }
        public string LCN { get; set; }
    }
}
