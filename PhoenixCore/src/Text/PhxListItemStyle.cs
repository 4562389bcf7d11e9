namespace Phoenix.Core
{
    public class PhxListItemStyle
    {
    }
}
