namespace Phoenix.Core
{
    public partial interface IAppSetupFlowWorker
    {
    }
}
