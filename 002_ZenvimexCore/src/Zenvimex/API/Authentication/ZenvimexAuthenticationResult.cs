using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using Phoenix.Core;
using Zenvimex.Core;

namespace Zenvimex.API.Authentication
{
    /// <summary>
    /// A sign-in, renewal or sign-out answer of the headend, read from its XML by Convert:
    /// <code>
    /// &lt;Authentication&gt;
    ///   &lt;Status&gt;Success&lt;/Status&gt;            (anything else is a failure)
    ///   &lt;ErrorCode/&gt; &lt;ErrorMessage/&gt;
    ///   &lt;LoginToken/&gt; &lt;AccountID/&gt; &lt;Username/&gt; &lt;Email/&gt; &lt;ServiceTypeID/&gt;
    ///   &lt;Entitlements&gt;&lt;array&gt;CODE&lt;/array&gt;...&lt;/Entitlements&gt;
    ///   &lt;EntitlementTiers&gt;, &lt;NotificationTags&gt; (same form)
    ///   &lt;ParentalLevel&gt;M&lt;/ParentalLevel&gt; &lt;PinSet&gt;true&lt;/PinSet&gt;
    ///   &lt;ParentalControlEnabled&gt;true&lt;/ParentalControlEnabled&gt;
    ///   &lt;AgePreferenceCategory&gt;JUNIOR&lt;/AgePreferenceCategory&gt; &lt;WatchlistCount&gt;3&lt;/WatchlistCount&gt;
    ///   &lt;CurrentDevices&gt;&lt;array&gt;(device, with its &lt;DeviceID&gt;)&lt;/array&gt;...&lt;/CurrentDevices&gt;
    ///   &lt;RegistrationsRemain&gt;2&lt;/RegistrationsRemain&gt;
    /// &lt;/Authentication&gt;
    /// </code>
    /// A device-limit failure carries the error code DEVICE_LIMIT_ERROR_CODE and the devices.
    /// </summary>
    public partial class ZenvimexAuthenticationResult : IZenvimexAuthenticationResult
    {
        /// <summary>The call could not be made or its answer not read.</summary>
        public const string GENERAL_ERROR_CODE = "AF4013";

        /// <summary>The account has reached its device limit; a device must be replaced.</summary>
        public const string DEVICE_LIMIT_ERROR_CODE = "AF4009";

        /// <summary>
        /// The headend id of each device read by this class, kept beside the platform's device
        /// object so that a chosen device can be named in a kick-off or replace request.
        /// </summary>
        static readonly ConditionalWeakTable<IDeviceInfo, string> _deviceIds = new ConditionalWeakTable<IDeviceInfo, string>();

        public ZenvimexAuthenticationResult()
        {
            Entitlements = new List<string>();
            EntitlementTiers = new List<string>();
            NotificationTags = new List<string>();
            Devices = new List<IDeviceInfo>();
            ParentalLevel = ClassificationCategory.Unknown;
            AgePreferenceCategory = AgePreferenceCategory.NOT_SET;
        }

        public bool Success { get; set; }
        public bool IsRenewal { get; set; }
        public string ErrorCode { get; set; }
        public string ErrorMessage { get; set; }

        public bool IsDeviceLimitReached
        {
            get { return !Success && ErrorCode == DEVICE_LIMIT_ERROR_CODE; }
        }

        public string LoginToken { get; set; }
        public string AccountID { get; set; }
        public string Username { get; set; }
        public string Email { get; set; }
        public string ServiceTypeID { get; set; }
        public List<string> Entitlements { get; set; }
        public List<string> EntitlementTiers { get; set; }
        public List<string> NotificationTags { get; set; }
        public ClassificationCategory ParentalLevel { get; set; }
        public bool IsParentalControlSet { get; set; }
        public bool IsParentalControlEnabled { get; set; }
        public AgePreferenceCategory AgePreferenceCategory { get; set; }
        public int WatchlistCount { get; set; }
        public List<IDeviceInfo> Devices { get; set; }
        public int RemainingRegistrations { get; set; }

        /// <summary>
        /// The headend id of a device read from an authentication answer; null for a device from
        /// anywhere else.
        /// </summary>
        public static string DeviceIdentifier(IDeviceInfo device)
        {
            string id;
            return device != null && _deviceIds.TryGetValue(device, out id) ? id : null;
        }

        /// <summary>
        /// Reads an authentication answer into a new result. An answer that cannot be read gives a
        /// failed result with GENERAL_ERROR_CODE.
        /// </summary>
        public static ZenvimexAuthenticationResult Convert(XElement value, bool isRenewal)
        {
            var result = new ZenvimexAuthenticationResult { IsRenewal = isRenewal };
            if (value == null)
            {
                result.ErrorCode = GENERAL_ERROR_CODE;
                return result;
            }

            try
            {
                result.Success = string.Equals(Text(value, "Status"), "Success", StringComparison.OrdinalIgnoreCase);
                result.ErrorCode = Text(value, "ErrorCode");
                result.ErrorMessage = Text(value, "ErrorMessage");
                if (!result.Success && string.IsNullOrEmpty(result.ErrorCode))
                {
                    result.ErrorCode = GENERAL_ERROR_CODE;
                }

                result.LoginToken = Text(value, "LoginToken");
                result.AccountID = Text(value, "AccountID");
                result.Username = Text(value, "Username");
                result.Email = Text(value, "Email");
                result.ServiceTypeID = Text(value, "ServiceTypeID");
                result.Entitlements = List(value, "Entitlements");
                result.EntitlementTiers = List(value, "EntitlementTiers");
                result.NotificationTags = List(value, "NotificationTags");

                var parentalLevel = Text(value, "ParentalLevel");
                if (!string.IsNullOrEmpty(parentalLevel))
                {
                    result.ParentalLevel = parentalLevel.ToClassificationCategory();
                }
                result.IsParentalControlSet = Bool(value, "PinSet", false);
                result.IsParentalControlEnabled = Bool(value, "ParentalControlEnabled", result.IsParentalControlSet);
                result.AgePreferenceCategory = Text(value, "AgePreferenceCategory").ToAgePreferenceCategory(AgePreferenceCategory.NOT_SET);
                result.WatchlistCount = Int(value, "WatchlistCount", 0);
                result.RemainingRegistrations = Int(value, "RegistrationsRemain", 0);
                result.Devices = ReadDevices(value);
            }
            catch (Exception)
            {
                result.Success = false;
                result.ErrorCode = GENERAL_ERROR_CODE;
            }

            return result;
        }

        /// <summary>
        /// The devices listed under CurrentDevices, each read by the platform's DeviceInfo and
        /// remembered with its DeviceID.
        /// </summary>
        public static List<IDeviceInfo> ReadDevices(XElement value)
        {
            var devices = new List<IDeviceInfo>();
            foreach (var deviceXml in value.Descendants("CurrentDevices").Elements("array"))
            {
                IDeviceInfo device = new DeviceInfo().Convert(deviceXml, typeof(DeviceInfo), null, CultureInfo.CurrentUICulture);
                if (device == null)
                {
                    continue;
                }
                var id = Text(deviceXml, "DeviceID");
                if (!string.IsNullOrEmpty(id))
                {
                    _deviceIds.AddOrUpdate(device, id);
                }
                devices.Add(device);
            }
            return devices;
        }

        /// <summary>
        /// The text of the named element: a direct child first, else the first one further down
        /// that is not part of a device entry.
        /// </summary>
        static string Text(XElement value, string name)
        {
            var element = value.Elements(name).FirstOrDefault()
                ?? value.Descendants(name).FirstOrDefault(x => !x.Ancestors("CurrentDevices").Any());
            return element == null ? null : element.Value.Trim();
        }

        static bool Bool(XElement value, string name, bool defaultValue)
        {
            var text = Text(value, name);
            bool parsed;
            if (string.IsNullOrEmpty(text))
            {
                return defaultValue;
            }
            return bool.TryParse(text, out parsed) ? parsed : text == "1";
        }

        static int Int(XElement value, string name, int defaultValue)
        {
            int parsed;
            return int.TryParse(Text(value, name), NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed) ? parsed : defaultValue;
        }

        static List<string> List(XElement value, string name)
        {
            var container = value.Descendants(name).FirstOrDefault();
            if (container == null)
            {
                return new List<string>();
            }
            return container.Elements("array")
                .Select(x => x.Value.Trim())
                .Where(x => !string.IsNullOrEmpty(x))
                .ToList();
        }
    }
}
