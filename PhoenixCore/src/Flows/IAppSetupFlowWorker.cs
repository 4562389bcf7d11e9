namespace Phoenix.Core
{
    public interface IAppSetupFlowWorker
    {
    }
}
