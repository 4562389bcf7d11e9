namespace Phoenix.Core
{
    public partial class PhxNavigationSelector
    {
    }
}
