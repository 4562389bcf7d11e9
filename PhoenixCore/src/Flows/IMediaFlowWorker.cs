namespace Phoenix.Core
{
    public interface IMediaFlowWorker
    {
    }
}
