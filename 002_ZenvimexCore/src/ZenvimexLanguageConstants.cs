namespace Zenvimex.Core
{
    public class ZenvimexLanguageConstants
    {
    }
}
