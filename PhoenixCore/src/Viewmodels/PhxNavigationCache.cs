namespace Phoenix.Core
{
    public partial class PhxNavigationCache
    {
    }
}
