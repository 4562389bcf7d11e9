namespace Phoenix.Core
{
    public class PhxButtonStyle
    {
    }
}
