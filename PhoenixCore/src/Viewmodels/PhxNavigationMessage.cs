namespace Phoenix.Core
{
    public partial class PhxNavigationMessage
    {
    }
}
