namespace Phoenix.Core
{
    public interface ITourFlowWorker
    {
    }
}
