namespace Phoenix.Core
{
    public class NavigationService
    {
    }
}
