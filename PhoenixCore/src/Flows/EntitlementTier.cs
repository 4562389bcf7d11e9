namespace Phoenix.Core
{
    /// <summary>
    /// Entitlement tiers an account may hold; the session lists them by name.
    /// </summary>
    public enum EntitlementTier
    {
        CHROMECAST = 1,
        DOWNLOAD = 2
    }
}
