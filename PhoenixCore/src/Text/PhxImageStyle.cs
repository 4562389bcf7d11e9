namespace Phoenix.Core
{
    public class PhxImageStyle
    {
    }
}
