namespace Phoenix.Core
{
    public partial interface ITourFlowWorker
    {
    }
}
