/*
 * Keeps the signed-in account for the app. Sign-in, token sign-in and renewal call the current
 * provider; on success ApplySignInAsync copies the returned account data into fields and login
 * settings, persists it, then raises property changes and messages. Logout and a rejected renewal
 * go through ClearSessionAsync instead, and Restore rebuilds the state from stored settings
 * without a network call. Entitlement checks, device removal, parental PIN and level flows, and
 * channel restrictions read or update the shared state under _stateLock. Provider calls are
 * wrapped so that exceptions become null results, which every flow turns into a failed receipt
 * with the general error code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using Phoenix.Core;
using Phoenix.Core.Authentication;
using Zenvimex.API.Authentication;

namespace Zenvimex.Core.Authentication
{
    /// <summary>
    /// The app's single authentication session (registered as a lazy singleton). It signs in and
    /// out through the selected provider, keeps the account data the headend returns, stores the
    /// sign-in in the login settings so Restore can bring it back at the next start, and publishes
    /// AuthenticationChangeMessage and LoginTokenChangeMessage when the signed-in state or the token
    /// changes. State is changed under a lock; PropertyChanged is raised on the calling thread.
    /// </summary>
    public partial class ZenvimexAuthenticationSession : MvxNotifyPropertyChanged, IZenvimexAuthenticationSession
    {
        /// <summary>
        /// Flow names given to each FlowReceipt this class returns.
        /// </summary>
        public const string LOGIN_FLOW_NAME = "LOGINFLOW";
        public const string RENEW_FLOW_NAME = "LOGIN_RENEW_FLOW";
        public const string LOGOUT_FLOW_NAME = "LOGOUTFLOW";
        public const string DEVICE_KICKOFF_FLOW_NAME = "DEVICE_KICKOFF_FLOW";
        public const string PIN_VERIFY_FLOW_NAME = "PIN_VERIFY_FLOW";
        public const string PIN_SET_FLOW_NAME = "PIN_SET_FLOW";
        public const string PIN_RESET_FLOW_NAME = "PIN_RESET_FLOW";
        public const string PARENTAL_LEVEL_FLOW_NAME = "PARENTAL_LEVEL_FLOW";

        /// <summary>
        /// Error codes this class sets itself, besides the codes copied from provider results.
        /// </summary>
        public const string NOT_AUTHENTICATED_ERROR_CODE = "NotAuthenticated";
        public const string PIN_LOCKED_ERROR_CODE = "PinLocked";
        public const string UNKNOWN_DEVICE_ERROR_CODE = "UnknownDevice";

        /// <summary>PIN attempts allowed before a lockout, when the headend does not say.</summary>
        public const int MAX_PIN_ATTEMPTS = 3;
        /// <summary>Length of a lockout decided locally (headend unreachable).</summary>
        public const int PIN_LOCKOUT_MINUTES = 15;

        /// <summary>
        /// Returned by ServiceTypeIDToFileIdentifier when no service type is known, for example
        /// before sign-in.
        /// </summary>
        const string DEFAULT_FILE_IDENTIFIER = "default";

        /// <summary>
        /// Guards the account fields and the settings writes made with them. It is never held
        /// across an await, so persistence and notifications run outside it.
        /// </summary>
        readonly object _stateLock = new object();
        readonly IZenvimexAuthenticationProviderFactory _providerFactory;
        readonly IZenvimexLoginSettings _loginSettings;
        readonly IPlatformProperties _platformProperties;
        readonly IMvxMessenger _messenger;

        /// <summary>
        /// Chosen by SelectProvider or Restore, or created on first use by CurrentProvider;
        /// replaced by the provider of each successful sign-in.
        /// </summary>
        IZenvimexAuthenticationProvider _provider;
        /// <summary>
        /// Written only by SetAuthenticated, which decides from it whether to notify.
        /// </summary>
        bool _isAuthenticated;
        string _serviceTypeID;
        /// <summary>
        /// These lists are replaced, never edited in place, so a list handed out by a getter keeps
        /// its contents. They are never null, because every assignment falls back to an empty list.
        /// </summary>
        List<string> _entitlements = new List<string>();
        List<string> _entitlementTiers = new List<string>();
        List<string> _notificationTags = new List<string>();
        List<IDeviceInfo> _devices = new List<IDeviceInfo>();
        /// <summary>
        /// Counts down on wrong PINs and goes back to MAX_PIN_ATTEMPTS on success, on lockout and
        /// when the account is cleared. It is kept in memory only.
        /// </summary>
        int _pinAttemptsRemaining = MAX_PIN_ATTEMPTS;

        public ZenvimexAuthenticationSession(
            IZenvimexAuthenticationProviderFactory providerFactory,
            IZenvimexLoginSettings loginSettings,
            IPlatformProperties platformProperties,
            IMvxMessenger messenger)
        {
            _providerFactory = providerFactory;
            _loginSettings = loginSettings;
            _platformProperties = platformProperties;
            _messenger = messenger;
            // Starts as Unknown, which counts as no level, until Restore or a sign-in sets one.
            ParentalLevel = ClassificationCategory.Unknown;
        }

        #region Sign-in state

        public bool IsAuthenticated
        {
            get { return _isAuthenticated; }
        }

        public IAuthenticationProvider Provider
        {
            get { return CurrentProvider(); }
        }

        /// <summary>
        /// Set only by Restore, ApplySignInAsync and ClearAccountState.
        /// </summary>
        public string Username { get; private set; }
        public string Email { get; private set; }
        public string AccountID { get; private set; }
        public string LoginToken { get; private set; }

        public IEnumerable<string> NotificationTags
        {
            get { return _notificationTags; }
        }

        public void SelectProvider(AuthenticationProviderID providerId)
        {
            lock (_stateLock)
            {
                // Only looks up the provider; nothing is signed in or out.
                _provider = _providerFactory.ProviderForID(providerId);
            }
            RaisePropertyChanged(nameof(Provider));
        }

        public void Restore()
        {
            bool authenticated;
            lock (_stateLock)
            {
                // UNKNOWN leaves any provider already selected in place.
                if (_loginSettings.AccountProvider != AuthenticationProviderID.UNKNOWN)
                {
                    _provider = _providerFactory.ProviderForID(_loginSettings.AccountProvider);
                }

                // A session comes back only when the settings say logged in and a token is stored.
                // WasLoggedIn true with an empty token clears the account instead.
                authenticated = _loginSettings.WasLoggedIn && !string.IsNullOrEmpty(_loginSettings.LoginToken);
                if (authenticated)
                {
                    Username = _loginSettings.Username;
                    AccountID = _loginSettings.AccountId;
                    LoginToken = _loginSettings.LoginToken;
                    WatchlistCount = _loginSettings.WatchlistCount;
                    // A null stored restriction keeps the current ParentalLevel.
                    object restriction = _loginSettings.ClassificationRestriction;
                    if (restriction != null)
                    {
                        ParentalLevel = _loginSettings.ClassificationRestriction;
                    }
                    // Parental control counts as set when a PIN hash is stored, and as enabled
                    // only when a level other than Unknown is also known.
                    IsParentalControlSet = !string.IsNullOrEmpty(_loginSettings.PinHash);
                    IsParentalControlEnabled = IsParentalControlSet && ParentalLevel != ClassificationCategory.Unknown;
                }
                else
                {
                    ClearAccountState();
                }
            }

            // Notifications come after the lock is released. SetAuthenticated notifies only on a
            // real change, while the account properties are always raised.
            SetAuthenticated(authenticated);
            RaiseAccountChanged();
        }

        public async Task<IFlowReceipt> Login(string username, string password)
        {
            var credentials = new ZenvimexAuthenticationCredentials { Username = username, Password = password };
            var provider = CurrentProvider();
            var receipt = new FlowReceipt(LOGIN_FLOW_NAME, false);

            // A null result means there was no provider or the call threw.
            var result = await LoginWithProviderAsync(provider, credentials);
            if (result != null && result.IsDeviceLimitReached)
            {
                // The user picks a registered device to replace; the sign-in is then made again
                // naming that device, once.
                var device = await ChooseDeviceToReplaceAsync(result);
                // No device chosen (cancel, empty list, or no registrations left) ends the sign-in
                // with the first attempt's error.
                if (device == null)
                {
                    return Fail(receipt, result.ErrorCode, result.ErrorMessage);
                }
                credentials.DeviceToKickOff = device;
                // The second answer is not checked for the device limit again; if it still fails,
                // it is handled like any other failure below.
                result = await LoginWithProviderAsync(provider, credentials);
            }

            if (result == null || !result.Success)
            {
                // A null result carries no code, so the general error code is used.
                return Fail(receipt, result?.ErrorCode ?? ZenvimexAuthenticationResult.GENERAL_ERROR_CODE, result?.ErrorMessage);
            }

            // The typed username is used when the result carries none.
            await ApplySignInAsync(result, provider, username);
            receipt.Success = true;
            return receipt;
        }

        public async Task<IFlowReceipt> LoginWithToken(string loginToken)
        {
            var receipt = new FlowReceipt(LOGIN_FLOW_NAME, false);
            // A missing token fails without calling the provider.
            if (string.IsNullOrEmpty(loginToken))
            {
                return Fail(receipt, NOT_AUTHENTICATED_ERROR_CODE, null);
            }

            var provider = CurrentProvider();
            // Uses the renewal call with only the token, and forceMessages set to false.
            var result = await RenewWithProviderAsync(provider, new ZenvimexAuthenticationCredentials { LoginToken = loginToken }, false);
            if (result == null || !result.Success)
            {
                return Fail(receipt, result?.ErrorCode ?? ZenvimexAuthenticationResult.GENERAL_ERROR_CODE, result?.ErrorMessage);
            }

            if (string.IsNullOrEmpty(result.LoginToken))
            {
                // The renewal answer may leave the token out when it is unchanged.
                ((ZenvimexAuthenticationResult)result).LoginToken = loginToken;
            }
            // The result's own username is passed, so when it is empty Username stays empty, while
            // the stored EnteredUsername is left unchanged.
            await ApplySignInAsync(result, provider, result.Username);
            receipt.Success = true;
            return receipt;
        }

        public async Task<IFlowReceipt> LoginRenew(bool forceMessages, bool logoutOnRejection)
        {
            var receipt = new FlowReceipt(RENEW_FLOW_NAME, false);
            string username;
            string loginToken;
            lock (_stateLock)
            {
                // Username and token are read together under the lock, so they belong to the same
                // sign-in.
                username = Username;
                loginToken = LoginToken;
            }
            if (string.IsNullOrEmpty(loginToken))
            {
                return Fail(receipt, NOT_AUTHENTICATED_ERROR_CODE, null);
            }

            var provider = CurrentProvider();
            var credentials = new ZenvimexAuthenticationCredentials { Username = username, LoginToken = loginToken };
            var result = await RenewWithProviderAsync(provider, credentials, forceMessages);

            if (result != null && result.Success)
            {
                // As in LoginWithToken, an empty token in the answer keeps the current one, so
                // ApplySignInAsync sees no token change and publishes no LoginTokenChangeMessage.
                if (string.IsNullOrEmpty(result.LoginToken))
                {
                    ((ZenvimexAuthenticationResult)result).LoginToken = loginToken;
                }
                await ApplySignInAsync(result, provider, username);
                receipt.Success = true;
                return receipt;
            }

            // A token the headend turned down ends the session; a renewal that could not be made
            // (no connection) keeps it, so the app still works signed in while offline.
            if (logoutOnRejection && result != null && result.ErrorCode != ZenvimexAuthenticationResult.GENERAL_ERROR_CODE)
            {
                // Only a result with a code other than the general one counts as a rejection. A
                // null result, from an exception or no provider, never signs out.
                await ClearSessionAsync();
            }
            // The receipt fails either way, including when the session was just cleared.
            return Fail(receipt, result?.ErrorCode ?? ZenvimexAuthenticationResult.GENERAL_ERROR_CODE, result?.ErrorMessage);
        }

        /// <summary>
        /// Ends the session on the headend (when it can be reached) and always locally.
        /// </summary>
        public async Task<IFlowReceipt> Logout()
        {
            // Unlike the other flows, this receipt is created with true and Success is never
            // changed; a headend failure or an exception only fills the error fields.
            var receipt = new FlowReceipt(LOGOUT_FLOW_NAME, true);
            // Read without the lock; an empty token skips the headend call.
            var loginToken = LoginToken;
            if (!string.IsNullOrEmpty(loginToken))
            {
                try
                {
                    // A result of another type becomes null and is treated as no error.
                    var result = await CurrentProvider().Logout(loginToken) as IZenvimexAuthenticationResult;
                    if (result != null && !result.Success)
                    {
                        receipt.ErrorCode = result.ErrorCode;
                        receipt.ErrorMessage = string.IsNullOrEmpty(result.ErrorMessage) ? null : new PhxFormattedText(result.ErrorMessage);
                    }
                }
                catch (Exception)
                {
                    receipt.ErrorCode = ZenvimexAuthenticationResult.GENERAL_ERROR_CODE;
                }
            }

            // Runs whatever the headend answered, so the device is always signed out locally.
            await ClearSessionAsync();
            return receipt;
        }

        public string ServiceTypeIDToFileIdentifier()
        {
            // Copied to a local, so the check and Trim act on the same value. " Basic " becomes
            // "basic", and null or whitespace gives the default identifier.
            var serviceType = _serviceTypeID;
            return string.IsNullOrWhiteSpace(serviceType) ? DEFAULT_FILE_IDENTIFIER : serviceType.Trim().ToLowerInvariant();
        }

        #endregion

        #region Entitlements

        /// <summary>
        /// Returns the current list object; a later sign-in or sign-out replaces it rather than
        /// changing it.
        /// </summary>
        public List<string> Entitlements
        {
            get { return _entitlements; }
        }

        public List<string> EntitlementTiers
        {
            get { return _entitlementTiers; }
        }

        /// <summary>
        /// Taken from the last sign-in result or from the stored settings.
        /// </summary>
        public int WatchlistCount { get; private set; }

        /// <summary>
        /// A hash over everything that decides what may be watched: the signed-in state, the
        /// entitlements, the parental level and the channel restrictions.
        /// </summary>
        public string EntitlementStateHash
        {
            get
            {
                string state;
                lock (_stateLock)
                {
                    // Each list is sorted ordinally before joining, so the same set in another
                    // order gives the same hash; ["b","a"] and ["a","b"] both join as "a,b". The
                    // restriction flag and codes come from the settings.
                    state = string.Join("|",
                        IsAuthenticated.ToString(),
                        string.Join(",", _entitlements.OrderBy(x => x, StringComparer.Ordinal)),
                        string.Join(",", _entitlementTiers.OrderBy(x => x, StringComparer.Ordinal)),
                        ParentalLevel.ToString(),
                        ChannelRestrictionsEnabled.ToString(),
                        string.Join(",", RestrictedChannelCodes().OrderBy(x => x, StringComparer.Ordinal)));
                }
                // HexHash disposes the MD5 instance it is given; the result is 32 lowercase hex
                // characters.
                return HexHash(MD5.Create(), state);
            }
        }

        /// <summary>MD5 hex of the entitled linear providers (channel codes), comma-joined.</summary>
        public string LinearProviderListHashed
        {
            get
            {
                string list;
                lock (_stateLock)
                {
                    // Unlike EntitlementStateHash, this list is not sorted, so the hash follows
                    // the order the provider returned.
                    list = string.Join(",", _entitlements);
                }
                return HexHash(MD5.Create(), list);
            }
        }

        public bool IsEntitledTo(Channel channel)
        {
            // A null channel is never entitled; otherwise the channel code is looked up in the
            // entitlements.
            return channel != null && IsEntitledTo(channel.Code);
        }

        /// <summary>
        /// True when the account's tier list names the tier.
        /// </summary>
        public bool IsEntitledTo(EntitlementTier tier)
        {
            var tiers = EntitlementTiers;
            // tier.ToString() is the enum member's name, or its number when the value has no name,
            // and it is compared ignoring case. The list is read without the lock.
            return tiers != null && tiers.Any(name => string.Equals(name, tier.ToString(), StringComparison.OrdinalIgnoreCase));
        }

        public bool DownloadAccessEnabled
        {
            // Read live from the login settings.
            get { return _loginSettings.DownloadAccessEnabled; }
        }

        public bool IsEntitledTo(string entitlement)
        {
            // Null or empty never matches, so an asset with no alternate entitlement adds nothing
            // in ShowEntitlementLock.
            if (string.IsNullOrEmpty(entitlement))
            {
                return false;
            }
            lock (_stateLock)
            {
                // Exact, case-sensitive match through List.Contains.
                return _entitlements.Contains(entitlement);
            }
        }

        /// <summary>
        /// A lock shows on an asset of a paid channel that the user is not entitled to, unless the
        /// asset is free for the user (free for everyone, or free once signed in).
        /// </summary>
        public bool ShowEntitlementLock(AssetBase asset, Channel channel)
        {
            // The free state is checked first: ANONYMOUS is free for everyone, LOGIN only when
            // signed in. A LOGIN asset on a paid channel shows a lock to a signed-out user, whose
            // entitlement list is empty.
            if (asset != null && (asset.FreeAssetState == AssetFreeState.ANONYMOUS || (IsAuthenticated && asset.FreeAssetState == AssetFreeState.LOGIN)))
            {
                return false;
            }
            // No channel or a free channel never locks, whatever the entitlements.
            if (channel == null || channel.IsFree)
            {
                return false;
            }
            // Either the channel code or the asset's alternate entitlement is enough to remove the
            // lock.
            return !IsEntitledTo(channel) && !IsEntitledTo(asset?.AlternateEntitlement);
        }

        public Task<bool> ShowEntitlementLockAsync(EntitlementBase entitlement)
        {
            // An entitlement that is not an AssetBase becomes null and gives false.
            return ShowEntitlementLockAsync(entitlement as AssetBase);
        }

        /// <summary>As ShowEntitlementLock, with the asset's channel looked up in the setup bundle.</summary>
        public async Task<bool> ShowEntitlementLockAsync(AssetBase asset)
        {
            if (asset == null)
            {
                return false;
            }
            // The setup bundle is fetched on every call. A bundle of another type or a missing
            // channel manager gives a null channel, so no lock.
            var setupBundle = await Mvx.Resolve<IZenvimexAPIService>().FetchSetupBundleAsync() as IZenvimexSetupBundle;
            var channel = setupBundle?.ChannelManager?.GetChannelForAsset(asset);
            return ShowEntitlementLock(asset, channel);
        }

        #endregion

        #region Devices

        public List<IDeviceInfo> Devices
        {
            get { return _devices; }
        }

        /// <summary>
        /// Taken from each sign-in result and from DeviceKickoff; zero after sign-out.
        /// </summary>
        public int RemainingRegistrations { get; private set; }

        /// <summary>This device in the account's device list (the same instance), or null.</summary>
        public IDeviceInfo CurrentDevice()
        {
            // Each entry's id is derived by ZenvimexAuthenticationResult.DeviceIdentifier and
            // compared with this platform's DeviceID; the first match is returned.
            var deviceId = _platformProperties.DeviceID;
            lock (_stateLock)
            {
                return _devices.FirstOrDefault(d => ZenvimexAuthenticationResult.DeviceIdentifier(d) == deviceId);
            }
        }

        public async Task<IFlowReceipt> DeviceKickoff(IDeviceInfo device)
        {
            var receipt = new FlowReceipt(DEVICE_KICKOFF_FLOW_NAME, false);
            // The id is checked before the sign-in state, so a device without an id fails with
            // UNKNOWN_DEVICE_ERROR_CODE even when signed out.
            var deviceId = ZenvimexAuthenticationResult.DeviceIdentifier(device);
            if (string.IsNullOrEmpty(deviceId))
            {
                return Fail(receipt, UNKNOWN_DEVICE_ERROR_CODE, null);
            }
            if (!IsAuthenticated)
            {
                return Fail(receipt, NOT_AUTHENTICATED_ERROR_CODE, null);
            }

            ZenvimexDeviceKickoffResult result = null;
            try
            {
                // An exception or a result of another type leaves result null, which fails with
                // the general error code.
                result = await CurrentProvider().DeviceKickoff(LoginToken, deviceId) as ZenvimexDeviceKickoffResult;
            }
            catch (Exception)
            {
            }

            if (result == null || !result.Success)
            {
                // The kickoff result reports failure through OperationType and OperationMessage,
                // which fill the receipt's code and message.
                return Fail(receipt, result?.OperationType ?? ZenvimexAuthenticationResult.GENERAL_ERROR_CODE, result?.OperationMessage);
            }

            lock (_stateLock)
            {
                // Filters by reference into a new list, so only that exact instance from Devices
                // is dropped; an equal object from elsewhere removes nothing.
                _devices = _devices.Where(d => d != device).ToList();
                // The new count comes from the headend answer and is not computed locally.
                RemainingRegistrations = result.RemainingRegistrations;
            }
            // Nothing is persisted; the device list lives in memory until the next sign-in.
            RaisePropertyChanged(nameof(Devices));
            RaisePropertyChanged(nameof(RemainingRegistrations));
            receipt.Success = true;
            return receipt;
        }

        #endregion

        #region Parental controls

        /// <summary>
        /// Changed by Restore, sign-in results and the parental flows; ParentalLevel is kept
        /// through sign-out.
        /// </summary>
        public ClassificationCategory ParentalLevel { get; private set; }
        public bool IsParentalControlSet { get; private set; }
        public bool IsParentalControlEnabled { get; private set; }

        public int PinAttemptsRemaining
        {
            get { return _pinAttemptsRemaining; }
        }

        public int PinLockoutMinutesRemaining
        {
            get
            {
                // The stored time is converted to UTC first; a past or MinValue time gives 0.
                // Minutes are rounded down, so 14 min 50 s gives 14.
                var remaining = _loginSettings.PinCheckAvailable.ToUniversalTime() - DateTime.UtcNow;
                return remaining <= TimeSpan.Zero ? 0 : (int)Math.Floor(remaining.TotalMinutes);
            }
        }

        public bool IsPinLocked()
        {
            // Locked while now is before the stored time. VerifyPin sets that time, and
            // SetParentalPin and sign-out reset it to MinValue.
            return DateTime.UtcNow < _loginSettings.PinCheckAvailable.ToUniversalTime();
        }

        /// <summary>
        /// Checks the PIN with the headend. When the headend cannot be reached, the PIN is checked
        /// against the stored hash. Wrong entries count down the attempts and end in a lockout.
        /// </summary>
        public async Task<IFlowReceipt> VerifyPin(string pin)
        {
            var receipt = new FlowReceipt(PIN_VERIFY_FLOW_NAME, false);
            // The lock is checked first, so no headend call is made while locked.
            if (IsPinLocked())
            {
                return Fail(receipt, PIN_LOCKED_ERROR_CODE, null);
            }
            if (!IsAuthenticated)
            {
                return Fail(receipt, NOT_AUTHENTICATED_ERROR_CODE, null);
            }

            // ParentalCallAsync turns exceptions and a missing provider into null.
            var result = await ParentalCallAsync(p => p.ServerVerifyPin(pin, LoginToken, ParentalLevel));
            // The headend counts as reached when it answered with success or with its own error
            // code. A null result or the general code means it was not reached, and the stored
            // hash decides.
            bool reachedHeadend = result != null && (result.Success || result.ErrorCode != ZenvimexParentalResult.GENERAL_ERROR_CODE);
            // Offline, the PIN is compared with the hash of the last PIN accepted; with no stored
            // hash the check fails.
            bool success = reachedHeadend ? result.Success : MatchesStoredPin(pin);

            if (success)
            {
                // Success resets the count and stores this PIN's hash, so a later offline check
                // accepts it.
                _pinAttemptsRemaining = MAX_PIN_ATTEMPTS;
                _loginSettings.PinHash = HashPin(pin);
                await _loginSettings.PersistAsync();
                receipt.Success = true;
            }
            else
            {
                // The headend's remaining-attempts figure wins when it is given; otherwise one
                // attempt is taken locally, never going below 0.
                if (reachedHeadend && result.AttemptsRemaining.HasValue)
                {
                    _pinAttemptsRemaining = Math.Max(0, result.AttemptsRemaining.Value);
                }
                else
                {
                    _pinAttemptsRemaining = Math.Max(0, _pinAttemptsRemaining - 1);
                }

                // Offline with 1 attempt left: attempts drop to 0, lockoutMinutes becomes 15,
                // PinCheckAvailable moves 15 minutes ahead and attempts go back to 3. A headend
                // lockout of 0 with attempts left causes no lockout.
                int lockoutMinutes = reachedHeadend && result.LockoutMinutes.HasValue
                    ? result.LockoutMinutes.Value
                    : (_pinAttemptsRemaining == 0 ? PIN_LOCKOUT_MINUTES : 0);
                if (lockoutMinutes > 0 || _pinAttemptsRemaining == 0)
                {
                    // Math.Max keeps any lockout at least one minute, for example when attempts
                    // reach 0 but the headend sent 0 minutes.
                    _loginSettings.PinCheckAvailable = DateTime.UtcNow.AddMinutes(Math.Max(lockoutMinutes, 1));
                    _pinAttemptsRemaining = MAX_PIN_ATTEMPTS;
                    await _loginSettings.PersistAsync();
                }
                // The returned value is not needed because Fail fills this same receipt; a null
                // result gives the general error code.
                Fail(receipt, result?.ErrorCode ?? ZenvimexParentalResult.GENERAL_ERROR_CODE, result?.ErrorMessage);
            }

            // Raised on both success and failure.
            RaisePropertyChanged(nameof(PinAttemptsRemaining));
            return receipt;
        }

        public async Task<IFlowReceipt> SetParentalPin(string pin)
        {
            var receipt = new FlowReceipt(PIN_SET_FLOW_NAME, false);
            if (!IsAuthenticated)
            {
                return Fail(receipt, NOT_AUTHENTICATED_ERROR_CODE, null);
            }

            var result = await ParentalCallAsync(p => p.SetParentalPin(pin, LoginToken, ParentalLevel));
            if (result == null || !result.Success)
            {
                return Fail(receipt, result?.ErrorCode ?? ZenvimexParentalResult.GENERAL_ERROR_CODE, result?.ErrorMessage);
            }

            lock (_stateLock)
            {
                // A result without the flag is taken as set, because a PIN was just stored;
                // ApplyParentalResult then works out the enabled state.
                IsParentalControlSet = result.IsParentalControlSet ?? true;
                ApplyParentalResult(result);
                _pinAttemptsRemaining = MAX_PIN_ATTEMPTS;
            }
            // The new PIN's hash is stored for offline checks, and any lockout is lifted.
            _loginSettings.PinHash = HashPin(pin);
            _loginSettings.PinCheckAvailable = DateTime.MinValue;
            // The stored level is the one after ApplyParentalResult, so it may have come from the
            // headend.
            _loginSettings.ClassificationRestriction = ParentalLevel;
            await _loginSettings.PersistAsync();

            RaiseParentalChanged();
            receipt.Success = true;
            return receipt;
        }

        public async Task<IFlowReceipt> SetParentalLevel(ClassificationCategory parentalLevel)
        {
            var receipt = new FlowReceipt(PARENTAL_LEVEL_FLOW_NAME, false);
            if (!IsAuthenticated)
            {
                return Fail(receipt, NOT_AUTHENTICATED_ERROR_CODE, null);
            }

            var result = await ParentalCallAsync(p => p.SetParentalLevel(LoginToken, parentalLevel));
            if (result == null || !result.Success)
            {
                return Fail(receipt, result?.ErrorCode ?? ZenvimexParentalResult.GENERAL_ERROR_CODE, result?.ErrorMessage);
            }

            lock (_stateLock)
            {
                // The requested level is used only when the headend returned none; otherwise
                // ApplyParentalResult sets the returned level.
                if (!result.HasParentalLevel)
                {
                    ParentalLevel = parentalLevel;
                }
                ApplyParentalResult(result);
            }
            _loginSettings.ClassificationRestriction = ParentalLevel;
            await _loginSettings.PersistAsync();

            RaiseParentalChanged();
            receipt.Success = true;
            return receipt;
        }

        public async Task<IFlowReceipt> ResetParentalPin()
        {
            var receipt = new FlowReceipt(PIN_RESET_FLOW_NAME, false);
            if (!IsAuthenticated)
            {
                return Fail(receipt, NOT_AUTHENTICATED_ERROR_CODE, null);
            }

            // A successful reset changes no local state: the stored hash, the level and the
            // attempt count stay as they were.
            var result = await ParentalCallAsync(p => p.ResetParentalPin(LoginToken));
            if (result == null || !result.Success)
            {
                return Fail(receipt, result?.ErrorCode ?? ZenvimexParentalResult.GENERAL_ERROR_CODE, result?.ErrorMessage);
            }
            receipt.Success = true;
            return receipt;
        }

        public bool ChannelRestrictionsEnabled
        {
            get { return _loginSettings.ChannelRestrictionsEnabled; }
        }

        public void SetChannelRestrictionEnabled(bool enabled)
        {
            lock (_stateLock)
            {
                // Written under the lock but persisted in the background without waiting;
                // EntitlementStateHash is raised because the flag is part of it.
                _loginSettings.ChannelRestrictionsEnabled = enabled;
            }
            PersistInBackground();
            RaisePropertyChanged(nameof(ChannelRestrictionsEnabled));
            RaisePropertyChanged(nameof(EntitlementStateHash));
        }

        public bool IsChannelRestricted(Channel channel)
        {
            // With restrictions off, no channel counts as restricted, even one listed in the
            // codes.
            if (channel == null || !ChannelRestrictionsEnabled)
            {
                return false;
            }
            lock (_stateLock)
            {
                return RestrictedChannelCodes().Contains(channel.Code);
            }
        }

        public void ToggleChannelRestriction(Channel channel, bool restricted)
        {
            if (channel == null || string.IsNullOrEmpty(channel.Code))
            {
                return;
            }
            lock (_stateLock)
            {
                // The code is removed first and added back only when restricted, so it never
                // appears twice; turning a channel on twice leaves one entry. A new list is always
                // assigned.
                var codes = RestrictedChannelCodes().Where(code => code != channel.Code).ToList();
                if (restricted)
                {
                    codes.Add(channel.Code);
                }
                _loginSettings.RestrictedChannelCodes = codes;
            }
            PersistInBackground();
            RaisePropertyChanged(nameof(EntitlementStateHash));
        }

        public bool IsAgePreferenceSet
        {
            // NOT_SET is the only value that counts as unset.
            get { return AgePreferenceCategory != AgePreferenceCategory.NOT_SET; }
        }

        public AgePreferenceCategory AgePreferenceCategory
        {
            get { return _loginSettings.AgePreferenceCategory; }
        }

        #endregion

        #region Helpers

        IZenvimexAuthenticationProvider CurrentProvider()
        {
            lock (_stateLock)
            {
                // With nothing selected, the provider for ZENVIMEX_GO_PLAY is created and kept for
                // later calls.
                if (_provider == null)
                {
                    _provider = _providerFactory.ProviderForID(AuthenticationProviderID.ZENVIMEX_GO_PLAY);
                }
                return _provider;
            }
        }

        static async Task<IZenvimexAuthenticationResult> LoginWithProviderAsync(IZenvimexAuthenticationProvider provider, ZenvimexAuthenticationCredentials credentials)
        {
            // A null provider gives a null result, which callers treat as a general failure.
            if (provider == null)
            {
                return null;
            }
            try
            {
                // Exceptions and results of another type both become null, so callers cannot tell
                // them apart.
                return await provider.Login(credentials, provider) as IZenvimexAuthenticationResult;
            }
            catch (Exception)
            {
                return null;
            }
        }

        static async Task<IZenvimexAuthenticationResult> RenewWithProviderAsync(IZenvimexAuthenticationProvider provider, ZenvimexAuthenticationCredentials credentials, bool forceMessages)
        {
            if (provider == null)
            {
                return null;
            }
            try
            {
                // forceMessages is passed through unchanged.
                return await provider.RenewLogin(credentials, forceMessages) as IZenvimexAuthenticationResult;
            }
            catch (Exception)
            {
                return null;
            }
        }

        async Task<ZenvimexParentalResult> ParentalCallAsync(Func<IZenvimexAuthenticationProvider, Task<IParentalResult>> call)
        {
            var provider = CurrentProvider();
            if (provider == null)
            {
                return null;
            }
            try
            {
                // Only a ZenvimexParentalResult is kept; any other type becomes null, just like an
                // exception.
                return await call(provider) as ZenvimexParentalResult;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Shows the device list so the user can choose a device to replace. Null when the user
        /// cancels or when the account may not remove devices any more.
        /// </summary>
        async Task<IDeviceInfo> ChooseDeviceToReplaceAsync(IZenvimexAuthenticationResult result)
        {
            // With no device list there is nothing to choose from, so the sign-in fails as it was.
            if (result.Devices == null || result.Devices.Count == 0)
            {
                return null;
            }

            var worker = Mvx.Resolve<IFlowFactory>().ResolveFlowWorker<IDeviceReplaceFlowWorker>() as DeviceReplaceFlowWorker;
            if (worker == null)
            {
                return null;
            }

            // With no registrations left, the list is still shown, but with the cannot-deregister
            // text and selection locked, and the result is always null.
            bool canReplace = result.RemainingRegistrations > 0;
            var titleKey = canReplace ? ZenvimexAppCopy.LOGIN_KICKOFF_LIST_TITLE_CAN_DEREGISTER : ZenvimexAppCopy.LOGIN_KICKOFF_LIST_TITLE_CANT_DEREGISTER;
            var messageKey = canReplace ? ZenvimexAppCopy.LOGIN_KICKOFF_LIST_TEXT_CAN_DEREGISTER_PARENT : ZenvimexAppCopy.LOGIN_KICKOFF_LIST_TEXT_CANT_DEREGISTER;
            var copySetter = Mvx.Resolve<IAppCopySetter>();
            copySetter.RegisterCopy(titleKey);
            copySetter.RegisterCopy(messageKey);
            // The refresh runs after both keys are registered and before their text is read.
            await copySetter.RefreshCopyAsync();

            worker.WithTitle(copySetter.GetCopy(titleKey));
            worker.WithMessage(copySetter.GetCopy(messageKey));
            worker.WithDeviceList(result.Devices);
            worker.WithSelectionLock(!canReplace);

            var receipt = await worker.ExecuteAsync();
            // A device is returned only when the flow succeeded and replacement is allowed; a null
            // SelectedDevice also ends the sign-in in Login.
            return receipt != null && receipt.Success && canReplace ? worker.SelectedDevice : null;
        }

        /// <summary>Takes over the account data of a successful sign-in or renewal and stores it.</summary>
        async Task ApplySignInAsync(IZenvimexAuthenticationResult result, IZenvimexAuthenticationProvider provider, string enteredUsername)
        {
            string oldToken;
            string newToken;
            lock (_stateLock)
            {
                // The provider that made this sign-in becomes the current one.
                _provider = provider;
                oldToken = LoginToken;
                // An empty token in the result keeps the current one. The old and new tokens are
                // compared after the lock to decide on LoginTokenChangeMessage.
                if (!string.IsNullOrEmpty(result.LoginToken))
                {
                    LoginToken = result.LoginToken;
                }
                newToken = LoginToken;

                // Empty fields are handled differently: Username falls back to the typed name,
                // AccountID keeps its old value, and Email and the service type are overwritten
                // even with null.
                Username = string.IsNullOrEmpty(result.Username) ? enteredUsername : result.Username;
                Email = result.Email;
                if (!string.IsNullOrEmpty(result.AccountID))
                {
                    AccountID = result.AccountID;
                }
                _serviceTypeID = result.ServiceTypeID;
                // Null lists become empty lists, which keeps the fields non-null.
                _entitlements = result.Entitlements ?? new List<string>();
                _entitlementTiers = result.EntitlementTiers ?? new List<string>();
                _notificationTags = result.NotificationTags ?? new List<string>();
                _devices = result.Devices ?? new List<IDeviceInfo>();
                RemainingRegistrations = result.RemainingRegistrations;
                WatchlistCount = result.WatchlistCount;
                // Boxed so the null test works whatever the type is; Unknown from the headend also
                // keeps the current level.
                object parentalLevel = result.ParentalLevel;
                if (parentalLevel != null && result.ParentalLevel != ClassificationCategory.Unknown)
                {
                    ParentalLevel = result.ParentalLevel;
                }
                // Unlike ParentalLevel, these two flags are always taken from the result.
                IsParentalControlSet = result.IsParentalControlSet;
                IsParentalControlEnabled = result.IsParentalControlEnabled;

                // Settings are written from the final field values, after the fallbacks, so
                // Restore later brings back the same username, id and token.
                _loginSettings.IsLoggedIn = true;
                _loginSettings.LoginToken = LoginToken;
                _loginSettings.Username = Username;
                _loginSettings.AccountId = AccountID;
                // EnteredUsername keeps the last non-empty typed name.
                if (!string.IsNullOrEmpty(enteredUsername))
                {
                    _loginSettings.EnteredUsername = enteredUsername;
                }
                _loginSettings.AccountProvider = provider != null ? provider.Identifier : AuthenticationProviderID.UNKNOWN;
                if (result.AgePreferenceCategory != AgePreferenceCategory.NOT_SET)
                {
                    _loginSettings.AgePreferenceCategory = result.AgePreferenceCategory;
                }
                _loginSettings.ClassificationRestriction = ParentalLevel;
                _loginSettings.WatchlistCount = WatchlistCount;
            }

            // Persisted before any notification, so handlers find the settings already saved.
            await _loginSettings.PersistAsync();

            // SetAuthenticated(true) notifies only when signed out before; a renewal only raises
            // the account properties.
            SetAuthenticated(true);
            RaiseAccountChanged();
            // Compared as strings, so a renewal that returns the same token publishes nothing.
            if (oldToken != newToken)
            {
                _messenger.Publish(new LoginTokenChangeMessage(this, oldToken, newToken));
            }
        }

        /// <summary>Forgets the account locally and stores the signed-out state.</summary>
        async Task ClearSessionAsync()
        {
            string oldToken;
            lock (_stateLock)
            {
                oldToken = LoginToken;
                ClearAccountState();
                // The PIN hash and the lockout are cleared along with the token. The provider,
                // parental level, restricted channels and age preference are kept.
                _loginSettings.IsLoggedIn = false;
                _loginSettings.LoginToken = null;
                _loginSettings.PinHash = null;
                _loginSettings.PinCheckAvailable = DateTime.MinValue;
            }

            await _loginSettings.PersistAsync();

            SetAuthenticated(false);
            RaiseAccountChanged();
            // Published only when a token was held, with null as the new token.
            if (!string.IsNullOrEmpty(oldToken))
            {
                _messenger.Publish(new LoginTokenChangeMessage(this, oldToken, null));
            }
        }

        /// <summary>
        /// Callers hold _stateLock. It neither persists nor notifies, and it leaves ParentalLevel
        /// unchanged.
        /// </summary>
        void ClearAccountState()
        {
            Username = null;
            Email = null;
            AccountID = null;
            LoginToken = null;
            _serviceTypeID = null;
            _entitlements = new List<string>();
            _entitlementTiers = new List<string>();
            _notificationTags = new List<string>();
            _devices = new List<IDeviceInfo>();
            RemainingRegistrations = 0;
            WatchlistCount = 0;
            IsParentalControlSet = false;
            IsParentalControlEnabled = false;
            _pinAttemptsRemaining = MAX_PIN_ATTEMPTS;
        }

        void ApplyParentalResult(ZenvimexParentalResult result)
        {
            if (result.HasParentalLevel)
            {
                ParentalLevel = result.ParentalLevel;
            }
            if (result.IsParentalControlSet.HasValue)
            {
                IsParentalControlSet = result.IsParentalControlSet.Value;
            }
            // Without an explicit enabled flag, control counts as enabled exactly when a PIN is
            // set.
            IsParentalControlEnabled = result.IsParentalControlEnabled ?? IsParentalControlSet;
        }

        void SetAuthenticated(bool authenticated)
        {
            bool changed;
            lock (_stateLock)
            {
                // The compare and the write happen under one lock, so two callers cannot both
                // report the same change.
                changed = _isAuthenticated != authenticated;
                _isAuthenticated = authenticated;
            }
            if (changed)
            {
                RaisePropertyChanged(nameof(IsAuthenticated));
                // The message carries the previous and the new state, which are always opposite
                // here.
                _messenger.Publish(new AuthenticationChangeMessage(this, !authenticated, authenticated));
            }
        }

        void RaiseAccountChanged()
        {
            // Raised for every account property, changed or not; RaiseParentalChanged follows, so
            // EntitlementStateHash is raised twice.
            RaisePropertyChanged(nameof(Provider));
            RaisePropertyChanged(nameof(Username));
            RaisePropertyChanged(nameof(Email));
            RaisePropertyChanged(nameof(AccountID));
            RaisePropertyChanged(nameof(LoginToken));
            RaisePropertyChanged(nameof(Entitlements));
            RaisePropertyChanged(nameof(EntitlementTiers));
            RaisePropertyChanged(nameof(Devices));
            RaisePropertyChanged(nameof(RemainingRegistrations));
            RaisePropertyChanged(nameof(WatchlistCount));
            RaisePropertyChanged(nameof(EntitlementStateHash));
            RaiseParentalChanged();
        }

        void RaiseParentalChanged()
        {
            RaisePropertyChanged(nameof(ParentalLevel));
            RaisePropertyChanged(nameof(IsParentalControlSet));
            RaisePropertyChanged(nameof(IsParentalControlEnabled));
            RaisePropertyChanged(nameof(EntitlementStateHash));
        }

        List<string> RestrictedChannelCodes()
        {
            // A null setting reads as an empty list. When present, the settings' own list is
            // returned, and ToggleChannelRestriction never edits it in place.
            return _loginSettings.RestrictedChannelCodes ?? new List<string>();
        }

        void PersistInBackground()
        {
            // The task is not awaited, so the caller returns before the settings are saved.
            Task.Run(async () => await _loginSettings.PersistAsync());
        }

        bool MatchesStoredPin(string pin)
        {
            var stored = _loginSettings.PinHash;
            // Ordinal compare of two lowercase hex strings; no stored hash means no offline match.
            return !string.IsNullOrEmpty(stored) && string.Equals(stored, HashPin(pin), StringComparison.Ordinal);
        }

        /// <summary>The PIN hashed with the account id, as kept for the offline check.</summary>
        string HashPin(string pin)
        {
            // The account id is mixed in, so the same PIN hashes differently per account; account
            // "A1" with PIN "1234" hashes "A1:1234". Nulls become empty strings.
            return HexHash(SHA256.Create(), (AccountID ?? "") + ":" + (pin ?? ""));
        }

        static string HexHash(HashAlgorithm algorithm, string text)
        {
            // The instance is disposed here, so each caller passes a new one.
            using (algorithm)
            {
                var bytes = algorithm.ComputeHash(Encoding.UTF8.GetBytes(text ?? ""));
                var hex = new StringBuilder(bytes.Length * 2);
                foreach (var b in bytes)
                {
                    // Two lowercase hex digits per byte, so a SHA-256 hash gives 64 characters.
                    hex.Append(b.ToString("x2"));
                }
                return hex.ToString();
            }
        }

        static IFlowReceipt Fail(FlowReceipt receipt, string errorCode, string errorMessage)
        {
            receipt.Success = false;
            receipt.ErrorCode = errorCode;
            // Empty messages become null instead of empty formatted text, and the same receipt
            // object is returned.
            receipt.ErrorMessage = string.IsNullOrEmpty(errorMessage) ? null : new PhxFormattedText(errorMessage);
            return receipt;
        }

        #endregion
    }
}
