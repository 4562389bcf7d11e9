namespace Phoenix.Core
{
    public partial class PhxImageStyle
    {
    }
}
