// Part of the stand-in headend (see Program.cs): sign-in, devices and the parental PIN.
using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using Microsoft.AspNetCore.Http;

namespace Headend
{
    /// <summary>
    /// The calls of ZenvimexAuthRequestFactory and ZenvimexParentalRequestFactory, answered as
    /// ZenvimexAuthenticationResult, ZenvimexDeviceKickoffResult and ZenvimexParentalResult read
    /// them: &lt;Authentication&gt;, &lt;DeviceKickoff&gt; and &lt;Parental&gt; with a Status
    /// of Success or Failure, ErrorCode and ErrorMessage. Failures go out as 200 OK, as the app
    /// reads no body of a failed status.
    /// </summary>
    public class AuthApi
    {
        /// <summary>
        /// The fixed IV of BaseZenvimexAuthenticationProvider; with the pre-login secret as the
        /// AES key it decrypts the password.
        /// </summary>
        private static readonly byte[] PasswordIV = { 178, 212, 4, 97, 181, 77, 129, 200, 198, 223, 84, 96, 81, 55, 3, 40 };

        private readonly HeadendData _data;
        private readonly UserStore _store;

        public AuthApi(HeadendData data, UserStore store)
        {
            _data = data;
            _store = store;
        }

        private static XElement Failure(string root, string code, string message)
        {
            Console.WriteLine("  -> " + code + " " + message);
            return new XElement(root,
                new XElement("Status", "Failure"),
                new XElement("ErrorCode", code),
                new XElement("ErrorMessage", message));
        }

        /// <summary>
        /// The user's devices as &lt;CurrentDevices&gt;&lt;array&gt; entries (DeviceID,
        /// DeviceNickname, IsStaticDevice, DeviceType, and self for the device that asks) and the
        /// removals left this month.
        /// </summary>
        private object[] DeviceList(User user, string deviceId)
        {
            var devices = _store.Devices(user);
            return new object[]
            {
                new XElement("CurrentDevices", devices.Select(x => new XElement("array",
                    new XElement("DeviceID", x.DeviceId),
                    new XElement("DeviceNickname", x.Nickname),
                    new XElement("IsStaticDevice", x.IsStatic ? "true" : "false"),
                    new XElement("DeviceType", x.DeviceType ?? ""),
                    new XElement("self", x.DeviceId == deviceId ? "true" : "false")))),
                new XElement("RegistrationsRemain", user.DeregistrationsLeft)
            };
        }

        private XElement SignedIn(User user, string loginToken, string deviceId)
        {
            return new XElement("Authentication",
                new XElement("Status", "Success"),
                new XElement("LoginToken", loginToken),
                new XElement("AccountID", user.AccountId),
                new XElement("Username", user.Username),
                new XElement("Email", user.Email),
                new XElement("ServiceTypeID", _data.ServiceIds[0]),
                new XElement("Entitlements", user.Entitlements.Select(x => new XElement("array", x))),
                new XElement("EntitlementTiers", (_data.EntitlementTiers[user.Username] as JsonArray ?? new JsonArray()).Select(x => new XElement("array", (string)x))),
                new XElement("NotificationTags", new XElement("array", "account-" + user.AccountId)),
                new XElement("ParentalLevel", user.ParentalLevel),
                new XElement("PinSet", user.PinSet ? "true" : "false"),
                new XElement("ParentalControlEnabled", user.ParentalControlEnabled ? "true" : "false"),
                new XElement("WatchlistCount", _store.Catalog(user, UserStore.WatchlistCatalog + "/" + _data.VodSiteId).Count),
                DeviceList(user, deviceId));
        }

        /// <summary>
        /// GET api/auth.class.api.php/preLogin/{site}?deviceId&amp;appID: &lt;PreLogin&gt;&lt;Secret&gt;
        /// with a new base64 secret for the device's next sign-in (five minutes, one use).
        /// </summary>
        public async Task<IResult> PreLogin(HttpContext context)
        {
            var fields = await Wire.ReadFieldsAsync(context.Request);
            if (fields.Get("deviceId") == "")
            {
                return Wire.Xml(context.Request, Failure("PreLogin", "AS4000", "deviceId is required."));
            }

            return Wire.Xml(context.Request, new XElement("PreLogin",
                new XElement("Status", "Success"),
                new XElement("Secret", Convert.ToBase64String(_store.IssueSecret(fields.Get("deviceId"))))));
        }

        /// <summary>
        /// POST api/auth.class.api.php/login/{site}?appID&amp;format=xml2, form deviceId,
        /// deviceName, deviceType, plt, versionNumber, accountType, username, password (AES-CBC
        /// under the pre-login secret, base64) and kickOffDeviceId when replacing a device: the
        /// signed-in &lt;Authentication&gt; with its login token, entitlements, parental level and
        /// devices; the signing-in device is registered. AF4002 without a fresh pre-login, AF4001
        /// for a wrong username or password, AF4009 (with the devices) at the device limit,
        /// DM4040/DM4030 for a device to kick off that is unknown or static.
        /// </summary>
        public async Task<IResult> Login(HttpContext context)
        {
            var fields = await Wire.ReadFieldsAsync(context.Request);
            var deviceId = fields.Get("deviceId");
            var secret = _store.TakeSecret(deviceId);
            if (secret == null)
            {
                return Wire.Xml(context.Request, Failure("Authentication", "AF4002", "Ask for a pre-login secret first."));
            }

            var user = _store.FindUser(fields.Get("username"));
            if (user == null || Decrypt(fields.Get("password"), secret) != user.Password)
            {
                return Wire.Xml(context.Request, Failure("Authentication", "AF4001", "The username or password is incorrect."));
            }

            string errorCode;
            var token = _store.SignIn(user, deviceId, fields.Get("deviceName"), fields.Get("deviceType"), fields.Get("kickOffDeviceId"), out errorCode);
            if (token == null)
            {
                var failure = Failure("Authentication", errorCode, errorCode == "AF4009"
                    ? "You have reached your limit of " + user.MaxDevices + " devices."
                    : "The device to replace cannot be removed.");
                failure.Add(DeviceList(user, deviceId));
                return Wire.Xml(context.Request, failure);
            }

            Console.WriteLine("  " + user.Username + " signed in on " + deviceId);
            return Wire.Xml(context.Request, SignedIn(user, token, deviceId));
        }

        /// <summary>
        /// The password the app encrypted with <c>ToZenvimexAPIEncryptedPassword</c>: AES (CBC,
        /// PKCS7) under the secret, or its SHA-256 when it is not an AES key length. Null when it
        /// does not decrypt.
        /// </summary>
        private static string Decrypt(string password, byte[] secret)
        {
            try
            {
                var key = secret.Length == 16 || secret.Length == 24 || secret.Length == 32 ? secret : SHA256.HashData(secret);
                using (var aes = Aes.Create())
                {
                    aes.Key = key;
                    return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(password), PasswordIV, PaddingMode.PKCS7));
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// POST api/auth.class.api.php/renewLogin/{site}?appID&amp;format=xml2&amp;forceMessages,
        /// form the device fields, username and loginToken: the &lt;Authentication&gt; of the same
        /// sign-in. AS4024 for a token that is unknown, ended, of a removed device or of another
        /// user.
        /// </summary>
        public async Task<IResult> RenewLogin(HttpContext context)
        {
            var fields = await Wire.ReadFieldsAsync(context.Request);
            var token = fields.LoginToken();
            var user = _store.UserForToken(token);
            if (user == null || (fields.Get("username") != "" && !string.Equals(fields.Get("username"), user.Username, StringComparison.OrdinalIgnoreCase)))
            {
                return Wire.Xml(context.Request, Failure("Authentication", "AS4024", "The login token is missing, invalid or expired."));
            }

            return Wire.Xml(context.Request, SignedIn(user, token, fields.Get("deviceId")));
        }

        /// <summary>
        /// POST api/auth.class.api.php/logout/{site}?appID&amp;format=xml2, form deviceId and
        /// loginToken: ends the sign-in (the device stays registered). AS4024 for an unknown token.
        /// </summary>
        public async Task<IResult> Logout(HttpContext context)
        {
            var fields = await Wire.ReadFieldsAsync(context.Request);
            if (!_store.SignOut(fields.LoginToken()))
            {
                return Wire.Xml(context.Request, Failure("Authentication", "AS4024", "The login token is missing, invalid or expired."));
            }

            return Wire.Xml(context.Request, new XElement("Authentication", new XElement("Status", "Success")));
        }

        /// <summary>
        /// POST api/auth.class.api.php/deviceKickoff/{site}?appID&amp;format=xml2, form deviceId,
        /// kickOffDeviceId and loginToken: removes the device and ends its sign-ins;
        /// &lt;DeviceKickoff&gt; with DeregistrationStatus, Operation, OperationMessage,
        /// RegistrationsRemain and CurrentDevices. On failure Operation holds the error code
        /// (AS4024, DM4040, DM4030), as the session reports it.
        /// </summary>
        public async Task<IResult> DeviceKickoff(HttpContext context)
        {
            var fields = await Wire.ReadFieldsAsync(context.Request);
            var user = _store.UserForToken(fields.LoginToken());
            var error = user == null ? "AS4024" : _store.RemoveDevice(user, fields.Get("kickOffDeviceId"));
            var answer = new XElement("DeviceKickoff",
                new XElement("DeregistrationStatus", error == null ? "Success" : "Failure"),
                new XElement("Operation", error ?? "Deregister"),
                new XElement("OperationMessage", error == null ? "The device was removed." : (error == "AS4024" ? "The login token is missing, invalid or expired." : "The device cannot be removed.")));
            if (user != null)
            {
                answer.Add(DeviceList(user, fields.Get("deviceId")));
            }

            Console.WriteLine(error == null ? "  device " + fields.Get("kickOffDeviceId") + " removed" : "  -> " + error);
            return Wire.Xml(context.Request, answer);
        }

        /// <summary>
        /// &lt;Parental&gt; with the user's level, PIN state and attempts left.
        /// </summary>
        private XElement ParentalState(User user, string errorCode, string message)
        {
            var answer = errorCode == null ? new XElement("Parental", new XElement("Status", "Success")) : Failure("Parental", errorCode, message);
            answer.Add(
                new XElement("ParentalLevel", user.ParentalLevel),
                new XElement("PinSet", user.PinSet ? "true" : "false"),
                new XElement("ParentalControlEnabled", user.ParentalControlEnabled ? "true" : "false"),
                new XElement("AttemptsRemaining", _store.PinAttemptsRemaining(user)),
                new XElement("LockoutMinutes", _store.PinLockoutMinutes(user)));
            return answer;
        }

        /// <summary>
        /// POST api/parentalControl.class.api.php/{set|verify|reset}/{site}?appID, form deviceID,
        /// versionNumber, loginToken (URL-encoded), and pin (its SHA-1) and rating for set and
        /// verify. set stores the PIN when given and the level when given; verify compares the
        /// PIN (PN4030 wrong, PN4031 locked after too many); reset gives a new PIN and logs the
        /// email that would carry it. AS4024 without a valid token.
        /// </summary>
        public async Task<IResult> Parental(HttpContext context)
        {
            var fields = await Wire.ReadFieldsAsync(context.Request);
            var user = _store.UserForToken(fields.LoginToken());
            if (user == null)
            {
                return Wire.Xml(context.Request, Failure("Parental", "AS4024", "The login token is missing, invalid or expired."));
            }

            var level = fields.Get("rating");
            switch (((string)context.Request.RouteValues["operation"]).ToLowerInvariant())
            {
                case "set":
                    _store.SetParental(user, fields.Get("pin"), level == "Unknown" ? "" : level);
                    return Wire.Xml(context.Request, ParentalState(user, null, null));
                case "verify":
                    var error = _store.VerifyPin(user, fields.Get("pin"));
                    var message = error == null ? null : (error == "PN4031" ? "Too many incorrect PINs; try again later." : "The PIN is incorrect.");
                    return Wire.Xml(context.Request, ParentalState(user, error, message));
                case "reset":
                    Console.WriteLine("  new PIN " + _store.ResetPin(user) + " emailed to " + user.Email);
                    return Wire.Xml(context.Request, ParentalState(user, null, null));
                default:
                    return Wire.Xml(context.Request, Failure("Parental", "AS4004", "No such parental operation."));
            }
        }
    }
}
