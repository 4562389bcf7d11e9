namespace Zenvimex.Core
{
    public partial interface IZenvimexApplicationSettings
    {
        /// <summary>The postcode of the last TV channel scan.</summary>
        string TVScanPostCode { get; set; }

        /// <summary>The region the headend gave for that postcode.</summary>
        string TVScanRegionCode { get; set; }

        /// <summary>The ids of the channels found by the last scan, comma-separated.</summary>
        string TVScanChannelList { get; set; }

        /// <summary>The LCN chosen for each channel slot, comma-separated.</summary>
        string PreferredLCNList { get; set; }
    }
}
