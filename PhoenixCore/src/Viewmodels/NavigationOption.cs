namespace Phoenix.Core
{
    public partial class NavigationOption
    {
    }
}
