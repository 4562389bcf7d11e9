namespace Phoenix.Core
{
    public partial class PhxButtonStyle
    {
    }
}
