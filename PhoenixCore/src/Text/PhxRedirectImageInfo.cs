namespace Phoenix.Core
{
    public class PhxRedirectImageInfo
    {
    }
}
