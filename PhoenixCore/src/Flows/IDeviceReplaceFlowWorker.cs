namespace Phoenix.Core
{
    public interface IDeviceReplaceFlowWorker
    {
    }
}
