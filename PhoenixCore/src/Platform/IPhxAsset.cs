namespace Phoenix.Core
{
    public interface IPhxAsset
    {
    }
}
