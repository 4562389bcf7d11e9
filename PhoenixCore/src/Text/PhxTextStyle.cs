namespace Phoenix.Core
{
    public partial class PhxTextStyle
    {
    }
}
