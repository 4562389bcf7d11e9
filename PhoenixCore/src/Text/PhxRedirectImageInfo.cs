namespace Phoenix.Core
{
    public partial class PhxRedirectImageInfo
    {
    }
}
