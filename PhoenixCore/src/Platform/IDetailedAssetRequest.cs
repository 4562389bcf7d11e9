namespace Phoenix.Core
{
    public partial interface IDetailedAssetRequest
    {
    }
}
