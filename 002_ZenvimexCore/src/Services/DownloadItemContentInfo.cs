using System;

namespace Zenvimex.Core.Services
{
    /// <summary>
    /// What the device's download store knows of one downloaded asset: where its file is, how
    /// large it is, and until when its licence lets it play.
    /// </summary>
    public partial class DownloadItemContentInfo
    {
        public string AssetId { get; set; }
        public string DownloadId { get; set; }
        public string Path { get; set; }
        public long SizeInBytes { get; set; }
        public DateTime? LicenceExpiresAt { get; set; }
    }
}
