namespace Phoenix.Core
{
    public partial class NavigationService
    {
    }
}
