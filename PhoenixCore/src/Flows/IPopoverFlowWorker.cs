namespace Phoenix.Core
{
    public partial interface IPopoverFlowWorker
    {
    }
}
