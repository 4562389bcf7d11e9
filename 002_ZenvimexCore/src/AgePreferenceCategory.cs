namespace Zenvimex.Core
{
    public enum AgePreferenceCategory
    {
    }
}
