namespace Phoenix.Core
{
    public partial interface IApplicationErrorFlowWorker
    {
    }
}
