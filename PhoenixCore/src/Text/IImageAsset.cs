namespace Phoenix.Core
{
    public partial interface IImageAsset
    {
    }
}
