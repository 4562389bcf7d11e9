namespace Phoenix.Core
{
    /// <summary>
    /// Asks whether the viewer is still watching and stops playback when nobody answers.
    /// </summary>
    public partial interface IPlaybackTimeoutFlowWorker : IFlowWorker
    {
    }
}
