namespace Zenvimex.Core
{
    public partial class ZenvimexLanguageConstants
    {
    }
}
