namespace Phoenix.Core
{
    public partial class StringUtilities
    {
    }
}
