namespace Zenvimex.Core
{
    /// <summary>
    /// The kids age preference chosen for the account. NOT_SET means no preference, so every asset
    /// is kept; stored in the login settings by name.
    /// </summary>
    public enum AgePreferenceCategory
    {
        NOT_SET,
        JUNIOR,
        BIG_KID,
        ALL
    }
}
