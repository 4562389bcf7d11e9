using System;
using OBSAFEN.Core;
using Phoenix.Core;

namespace Zenvimex.Core
{
    /// <summary>
    /// @class StreamInfo
    /// </summary>
    public struct StreamInfo
    {
        /// <summary>
        /// Gets or sets the type of the video player.
        /// </summary>
        /// <value>The type of the video player.</value>
        public PlayerType VideoPlayerType { get; set; }

        /// <summary>
        /// Gets or sets the stream URL.
        /// </summary>
        /// <value>The stream URL.</value>
        public string StreamUrl { get; set; }

        /// <summary>
        /// Gets or sets the type of the video stream.
        /// </summary>
        /// <value>The type of the video stream.</value>
        public MELVOTRAStreamType VideoStreamType { get; set; }

        /// <summary>
        /// Gets or sets the licence URL.
        /// </summary>
        /// <value>The licence URL.</value>
        public string LicenceUrl { get; set; }

        /// <summary>
        /// Gets or sets the resume from.
        /// </summary>
        /// <value>The resume from.</value>
        public TimeSpan ResumeFrom { get; set; }

        /// <summary>
        /// Gets or sets the cuepoints.
        /// </summary>
        /// <value>The cuepoints.</value>
        public	Cuepoint[] Cuepoints { get; set; }

        /// <summary>
        /// Gets or sets the stream player behaviour.
        /// </summary>
        /// <value>The stream player behaviour.</value>
        public PlayerBehaviour StreamPlayerBehaviour { get; set; }

    }
}
