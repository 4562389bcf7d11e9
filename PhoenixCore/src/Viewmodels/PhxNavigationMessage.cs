namespace Phoenix.Core
{
    public class PhxNavigationMessage
    {
    }
}
