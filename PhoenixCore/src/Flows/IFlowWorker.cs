namespace Phoenix.Core
{
    public interface IFlowWorker
    {
    }
}
