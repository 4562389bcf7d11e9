namespace Phoenix.Core
{
    public partial class PhxThemeConstants
    {
    }
}
