namespace Phoenix.Core
{
    public class StringUtilities
    {
    }
}
