namespace Phoenix.Core
{
    public class PhxFormattedTextFactory
    {
    }
}
