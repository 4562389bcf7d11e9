namespace Phoenix.Core
{
    public partial interface IPlaybackTimeoutFlowWorker
    {
    }
}
