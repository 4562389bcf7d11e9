namespace Phoenix.Core
{
    public interface IPopoverFlowWorker
    {
    }
}
