namespace Phoenix.Core
{
    public interface IPlaybackTimeoutFlowWorker
    {
    }
}
