using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Phoenix.Core;
using Phoenix.Core.Authentication;
using Zenvimex.Core;

namespace Zenvimex.API.Authentication
{
    /// <summary>
    /// The signed-in state of the app: who is signed in and with which provider, what the account
    /// is entitled to, its devices, and its parental controls (PIN, classification level, channel
    /// restrictions, kids age preference). Raises PropertyChanged for IsAuthenticated and the
    /// other state so views can follow sign-in and sign-out.
    /// </summary>
    public partial interface IZenvimexAuthenticationSession : INotifyPropertyChanged
    {
        #region Sign-in

        bool IsAuthenticated { get; }
        IAuthenticationProvider Provider { get; }
        string Username { get; }
        string Email { get; }
        string AccountID { get; }
        string LoginToken { get; }
        IEnumerable<string> NotificationTags { get; }

        /// <summary>Chooses the provider the next sign-in goes through.</summary>
        void SelectProvider(AuthenticationProviderID providerId);

        /// <summary>Restores the last session from the stored login settings, without a network call.</summary>
        void Restore();

        /// <summary>
        /// Signs in through the selected provider. At the device limit the user is asked for a
        /// device to replace, and the sign-in is retried with it.
        /// </summary>
        Task<IFlowReceipt> Login(string username, string password);

        /// <summary>Signs in with a login token handed over by a partner's sign-in page.</summary>
        Task<IFlowReceipt> LoginWithToken(string loginToken);

        /// <summary>
        /// Renews the current session with its login token and refreshes the account data.
        /// With logoutOnRejection, a token the headend turns down ends the session.
        /// </summary>
        Task<IFlowReceipt> LoginRenew(bool forceMessages, bool logoutOnRejection);

        Task<IFlowReceipt> Logout();

        /// <summary>Maps the account's service type to the identifier in setup bundle file names.</summary>
        string ServiceTypeIDToFileIdentifier();

        #endregion

        #region Entitlements

        List<string> Entitlements { get; }
        List<string> EntitlementTiers { get; }
        /// <summary>Changes whenever what the user may watch changes.</summary>
        string EntitlementStateHash { get; }
        string LinearProviderListHashed { get; }
        int WatchlistCount { get; }

        bool IsEntitledTo(Channel channel);
        bool IsEntitledTo(string entitlement);
        bool IsEntitledTo(EntitlementTier tier);
        /// <summary>Whether downloads are switched on for this device (kept with the sign-in).</summary>
        bool DownloadAccessEnabled { get; }
        bool ShowEntitlementLock(AssetBase asset, Channel channel);
        Task<bool> ShowEntitlementLockAsync(AssetBase asset);
        /// <summary>As for an asset; false for anything that is none.</summary>
        Task<bool> ShowEntitlementLockAsync(EntitlementBase entitlement);

        #endregion

        #region Devices

        List<IDeviceInfo> Devices { get; }
        int RemainingRegistrations { get; }
        IDeviceInfo CurrentDevice();
        Task<IFlowReceipt> DeviceKickoff(IDeviceInfo device);

        #endregion

        #region Parental controls

        ClassificationCategory ParentalLevel { get; }
        /// <summary>True when the account has a parental PIN.</summary>
        bool IsParentalControlSet { get; }
        /// <summary>True when the parental level restricts what can be watched.</summary>
        bool IsParentalControlEnabled { get; }
        int PinAttemptsRemaining { get; }
        int PinLockoutMinutesRemaining { get; }
        bool IsPinLocked();
        Task<IFlowReceipt> VerifyPin(string pin);
        Task<IFlowReceipt> SetParentalPin(string pin);
        Task<IFlowReceipt> SetParentalLevel(ClassificationCategory parentalLevel);
        /// <summary>Asks the headend to send the account holder a PIN reset.</summary>
        Task<IFlowReceipt> ResetParentalPin();

        bool ChannelRestrictionsEnabled { get; }
        void SetChannelRestrictionEnabled(bool enabled);
        bool IsChannelRestricted(Channel channel);
        void ToggleChannelRestriction(Channel channel, bool restricted);

        bool IsAgePreferenceSet { get; }
        AgePreferenceCategory AgePreferenceCategory { get; }

        #endregion
    }
}
