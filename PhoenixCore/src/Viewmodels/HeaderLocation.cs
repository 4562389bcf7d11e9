namespace Phoenix.Core
{
    public class HeaderLocation
    {
    }
}
