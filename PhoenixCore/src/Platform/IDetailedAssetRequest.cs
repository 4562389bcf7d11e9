namespace Phoenix.Core
{
    public interface IDetailedAssetRequest
    {
    }
}
