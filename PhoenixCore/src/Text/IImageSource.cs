namespace Phoenix.Core
{
    public partial interface IImageSource
    {
    }
}
