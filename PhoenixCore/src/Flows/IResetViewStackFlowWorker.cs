namespace Phoenix.Core
{
    public partial interface IResetViewStackFlowWorker
    {
    }
}
