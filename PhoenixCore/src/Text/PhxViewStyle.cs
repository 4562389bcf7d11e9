namespace Phoenix.Core
{
    public class PhxViewStyle
    {
    }
}
