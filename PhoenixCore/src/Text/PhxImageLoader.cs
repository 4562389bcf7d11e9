namespace Phoenix.Core
{
    public class PhxImageLoader
    {
    }
}
