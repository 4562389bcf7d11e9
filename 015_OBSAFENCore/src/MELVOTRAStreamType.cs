namespace OBSAFEN.Core
{
    /// <summary>
    /// FREE_TO_AIR is the zero value, so it is the default stream type.
    /// </summary>
    public enum MELVOTRAStreamType
    {
        FREE_TO_AIR,
        HLS,
        PLAYREADY_HLS,
        FPS_HLS,
        DASH,
        SMOOTHSTREAM,
        // A plain progressive file (MP4) on demand.
        Mp4VoD,
        // A stream handed on as is, e.g. to a cast receiver.
        Direct,

        // The names the Android setups register their players under: the same kinds of stream.
        FTA = FREE_TO_AIR,
        // A live channel streamed over IP, in HLS.
        Live = HLS,
        Dash = DASH,
        SmoothStreaming = SMOOTHSTREAM,
        // A progressive file over HTTP.
        HTTP = Mp4VoD
    }
}
