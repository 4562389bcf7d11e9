namespace Phoenix.Core
{
    /// <summary>
    /// Which entitlement check failed, or Success.
    /// </summary>
    public enum EntitlementResultCode
    {
        Success,
        AuthenticationRequired,
        EntitlementFailure,
        RequiredEntitlementTiersNotFound,
        PinRequired,
        NoEntitlement,
        UserDenied
    }
}
