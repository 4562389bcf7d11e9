namespace Phoenix.Core
{
    public class ImageAspectType
    {
    }
}
