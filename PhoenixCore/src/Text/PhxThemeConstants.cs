namespace Phoenix.Core
{
    public class PhxThemeConstants
    {
    }
}
