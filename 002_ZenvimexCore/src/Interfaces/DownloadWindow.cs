namespace Zenvimex.Core.Interfaces {

    /// <summary>
    /// Download window state for an item. The first window controls downloading and the second
    /// controls playback, and a grace period can stretch playback past the second window's end. An
    /// item is in exactly one state at a time; NotApplicable items are never purged.
    /// </summary>
    public enum DownloadWindow
    {
        /// <summary>
        /// The Downloadable status indicates that the download window is currently opened, the download
        /// should be queued to download but not played yet. (Anytime)
        /// </summary>
        Downloadable,

        /// <summary>
        /// The NotDownloadable status indicates that the download window is NOT opened, the download button
        /// should appear but be marked as NotDownloadable (Anytime).
        /// </summary>
        NotDownloadable,

        /// <summary>
        /// The Playable status indicates that the download window (2nd window with grace period) is currently
        /// opened, if the download is ready, it will be played.(Anytime)
        /// </summary>
        Playable,

        /// <summary>
        /// The PlayableGrace status indicates that the download window (2nd window with grace period) ended, but a 
        /// grace period was granted through a grantGrace() by time within the App (sleep, wakeup ....), the asset if
        /// already playing, will be played until it is expired.
        /// </summary>
        PlayableGrace,

        /// <summary>
        /// The NoTimeLeft status indicates that the download window (2nd window with grace period) ended,so the download 
        /// expires before start.(Anytime)
        /// </summary>
        NoTimeLeft,

        /// <summary>
        /// The Expired status indicates that the download is expired and was purged from the Manager.(Anytime)
        /// </summary>
        Expired,

        /// <summary>
        /// The NotApplicable status indicates that the download window strategy does not apply for this download.
        /// (All the free trial downloads: free trial assets are never purged)
        /// </summary>
        NotApplicable
    }


        /// <summary>
        /// Storage sizes; pass true to query external storage, otherwise internal.
        /// </summary>
        public interface IDiskInfo
        {
            long StorageSize(bool external = false);
            long StorageFreeSize(bool external = false);
        }
}
