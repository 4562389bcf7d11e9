namespace Phoenix.Core
{
    public interface IAssetFlowWorker
    {
    }
}
