namespace Phoenix.Core
{
    public partial interface IAppResumeFlowWorker
    {
    }
}
