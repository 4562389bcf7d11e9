namespace Phoenix.Core
{
    public class PhxNavigationSelector
    {
    }
}
