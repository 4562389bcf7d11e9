namespace Phoenix.Core
{
    public partial class PhxViewStyle
    {
    }
}
