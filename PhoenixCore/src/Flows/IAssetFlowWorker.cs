namespace Phoenix.Core
{
    public partial interface IAssetFlowWorker
    {
    }
}
