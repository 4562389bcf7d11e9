namespace Phoenix.Core
{
    public interface IImageAsset
    {
    }
}
