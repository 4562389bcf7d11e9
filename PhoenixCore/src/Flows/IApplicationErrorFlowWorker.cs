namespace Phoenix.Core
{
    public interface IApplicationErrorFlowWorker
    {
    }
}
