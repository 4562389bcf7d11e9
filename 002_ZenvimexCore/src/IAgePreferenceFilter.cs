namespace Zenvimex.Core
{
    public partial interface IAgePreferenceFilter
    {
    }
}
