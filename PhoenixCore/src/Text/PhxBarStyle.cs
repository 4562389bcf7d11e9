namespace Phoenix.Core
{
    public partial class PhxBarStyle
    {
    }
}
