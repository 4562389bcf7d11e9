namespace Phoenix.Core
{
    public interface IPhxImageLoader
    {
    }
}
