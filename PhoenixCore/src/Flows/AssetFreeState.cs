namespace Phoenix.Core
{
    /// <summary>
    /// Who may watch an asset without an entitlement.
    /// </summary>
    public enum AssetFreeState
    {
        /// <summary>Needs an entitlement.</summary>
        NONE,
        /// <summary>Free to anyone.</summary>
        ANONYMOUS,
        /// <summary>Free to any signed-in viewer.</summary>
        LOGIN
    }
}
