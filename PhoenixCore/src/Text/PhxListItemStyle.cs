namespace Phoenix.Core
{
    public partial class PhxListItemStyle
    {
    }
}
