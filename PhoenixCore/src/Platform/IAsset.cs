namespace Phoenix.Core
{
    public partial interface IAsset
    {
    }
}
