using System;

namespace OBSAFEN.Core
{
    /// <summary>
    /// What a player is asked to play: the stream and its licence, where to start, and how the
    /// stream is to be treated (local file, live, auto play, allowed outputs).
    /// </summary>
    public class MELVOTRAVideoItem
    {
        public MELVOTRAVideoItem(string streamUrl, string fullLicenseUrl, string licenceUrl, TimeSpan resumeFrom,
            MELVOTRAStreamType streamType, bool localVideo, bool isLive, string mimeType,
            string certificateUrl = null, OBSAFENVideoPermissions permissions = OBSAFENVideoPermissions.NONE, bool autoPlay = true)
        {
            StreamUrl = streamUrl;
            FullLicenseUrl = fullLicenseUrl;
            LicenceUrl = licenceUrl;
            ResumeFrom = resumeFrom;
            StreamType = streamType;
            LocalVideo = localVideo;
            IsLive = isLive;
            MimeType = mimeType;
            CertificateUrl = certificateUrl;
            Permissions = permissions;
            AutoPlay = autoPlay;
        }

        public string StreamUrl { get; private set; }
        /// <summary>
        /// Licence server URL including its query.
        /// </summary>
        public string FullLicenseUrl { get; private set; }
        public string LicenceUrl { get; private set; }
        public string CertificateUrl { get; private set; }
        public TimeSpan ResumeFrom { get; set; }
        public MELVOTRAStreamType StreamType { get; private set; }
        /// <summary>
        /// The stream is a downloaded file on the device.
        /// </summary>
        public bool LocalVideo { get; private set; }
        public bool IsLive { get; private set; }
        public string MimeType { get; private set; }
        public OBSAFENVideoPermissions Permissions { get; private set; }
        public bool AutoPlay { get; private set; }

        public override string ToString()
        {
            return string.Format("[MELVOTRAVideoItem: {0} {1} from {2}{3}]", StreamType, StreamUrl, ResumeFrom, IsLive ? " live" : "");
        }
    }
}
