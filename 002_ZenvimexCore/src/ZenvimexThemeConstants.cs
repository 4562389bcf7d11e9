namespace Zenvimex.Core
{
    public partial class ZenvimexThemeConstants
    {
    }
}
