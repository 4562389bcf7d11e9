namespace Phoenix.Core
{
    public interface IAppResumeFlowWorker
    {
    }
}
