namespace Phoenix.Core
{
    public partial interface IDeviceReplaceFlowWorker
    {
    }
}
