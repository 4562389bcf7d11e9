namespace Phoenix.Core
{
    public interface ISizeImageLoader
    {
    }
}
