namespace Phoenix.Core
{
    /// <summary>
    /// A flow that works on one asset.
    /// </summary>
    public partial interface IAssetFlowWorker : IFlowWorker
    {
        IAssetFlowWorker WithAsset(IAsset asset);
    }
}
