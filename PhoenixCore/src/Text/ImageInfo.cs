namespace Phoenix.Core
{
    public class ImageInfo
    {
    }
}
