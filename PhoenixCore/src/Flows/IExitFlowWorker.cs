namespace Phoenix.Core
{
    public partial interface IExitFlowWorker
    {
    }
}
