namespace Phoenix.Core
{
    public class PhxTextStyle
    {
    }
}
