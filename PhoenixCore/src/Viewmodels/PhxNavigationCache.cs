namespace Phoenix.Core
{
    public class PhxNavigationCache
    {
    }
}
