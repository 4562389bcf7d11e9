namespace Phoenix.Core
{
    public class PhxBarStyle
    {
    }
}
