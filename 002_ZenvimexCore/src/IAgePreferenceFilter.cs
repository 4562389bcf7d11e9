namespace Zenvimex.Core
{
    public interface IAgePreferenceFilter
    {
    }
}
