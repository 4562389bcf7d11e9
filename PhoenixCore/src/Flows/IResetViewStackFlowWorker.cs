namespace Phoenix.Core
{
    public interface IResetViewStackFlowWorker
    {
    }
}
