namespace Phoenix.Core
{
    public partial class HeaderLocation
    {
    }
}
