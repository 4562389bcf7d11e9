namespace OBSAFEN.Core
{
    /// <summary>
    /// Enumerate the options for playing stereo or surround sound based on the quality
    /// of the connected display device.
    /// </summary>
    public enum MELVOTRASoundQuality
    {
        /// <summary>
        /// SURROUND is the zero value, and therefore the default when nothing is set.
        /// </summary>
        SURROUND,
        STEREO,
        /// <summary>
        /// The names the playback settings use: stereo is the default choice and surround the
        /// high-resolution one.
        /// </summary>
        Stereo = STEREO,
        Default = STEREO,
        HighResolution = SURROUND
    }
}
