namespace Zenvimex.Core
{
    public class ZenvimexThemeConstants
    {
    }
}
