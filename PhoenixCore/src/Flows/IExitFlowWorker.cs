namespace Phoenix.Core
{
    public interface IExitFlowWorker
    {
    }
}
