namespace Phoenix.Core
{
    public class ImageSourceType
    {
    }
}
