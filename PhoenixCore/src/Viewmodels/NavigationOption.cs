namespace Phoenix.Core
{
    public class NavigationOption
    {
    }
}
