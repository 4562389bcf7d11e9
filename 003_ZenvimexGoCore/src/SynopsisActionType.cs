namespace Zenvimex.Go.Core
{
    /// <summary>
    /// Actions offered on the programme detail screen.
    /// </summary>
    public enum SynopsisActionType
    {
        WATCH_ASSET,
        WATCH_CHANNEL,
        BACK,
        UPGRADE_NOW,
        // Named by the TV's synopsis: watching a catch-up programme, downloading (phones only).
        Catchup,
        DownloadButton
    }
}
