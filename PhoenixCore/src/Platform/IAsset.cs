namespace Phoenix.Core
{
    public interface IAsset
    {
    }
}
