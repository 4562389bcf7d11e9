using System;

namespace Phoenix.Core
{
    /// <summary>
    /// The entitlement checks, as flags, so a set of checks can be bypassed together.
    /// </summary>
    [Flags]
    public enum EntitlementType
    {
        None = 0,
        Authentication = 1,
        Restrictions = 2,
        EntitlementTiers = 4,
        Entitlements = 8,
        Pin = 16
    }
}
