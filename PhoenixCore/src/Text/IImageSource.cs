namespace Phoenix.Core
{
    public interface IImageSource
    {
    }
}
