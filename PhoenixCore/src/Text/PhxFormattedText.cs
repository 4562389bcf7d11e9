namespace Phoenix.Core
{
    public class PhxFormattedText
    {
    }
}
