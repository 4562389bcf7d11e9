namespace Phoenix.Core
{
    public partial interface IFlowWorker
    {
    }
}
