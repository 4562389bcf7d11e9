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
        UserDenied,
        /// <summary>The PIN asked for was wrong.</summary>
        WrongPin,
        /// <summary>The user left the check (such as the PIN prompt) without answering.</summary>
        Cancel,
        /// <summary>The check ended the journey: the content may not be shown.</summary>
        NotAuthorised
    }
}
