using System.Collections.Generic;
using Phoenix.Core;
using Zenvimex.Core;

namespace Zenvimex.API.Authentication
{
    /// <summary>
    /// The outcome of a sign-in, renewal or sign-out call, with the account data the headend sends
    /// back on success. On a device-limit failure, Devices lists the registered devices the user can
    /// replace.
    /// </summary>
    public partial interface IZenvimexAuthenticationResult : IAuthenticationResult
    {
        bool Success { get; }
        bool IsRenewal { get; }
        string ErrorCode { get; }
        string ErrorMessage { get; }
        /// <summary>True when the account already has its maximum number of devices.</summary>
        bool IsDeviceLimitReached { get; }

        string LoginToken { get; }
        string AccountID { get; }
        string Username { get; }
        string Email { get; }
        string ServiceTypeID { get; }
        List<string> Entitlements { get; }
        List<string> EntitlementTiers { get; }
        List<string> NotificationTags { get; }
        ClassificationCategory ParentalLevel { get; }
        bool IsParentalControlSet { get; }
        bool IsParentalControlEnabled { get; }
        AgePreferenceCategory AgePreferenceCategory { get; }
        int WatchlistCount { get; }
        List<IDeviceInfo> Devices { get; }
        int RemainingRegistrations { get; }
    }
}
