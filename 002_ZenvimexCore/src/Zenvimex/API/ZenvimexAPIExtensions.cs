using System;
using System.Globalization;
using Phoenix.Core;

namespace Zenvimex.API
{
    /// <summary>
    /// The values the Zenvimex API expects for the device and for progress: platform, form
    /// factor, operating system and connection codes, and completion as a percentage.
    /// </summary>
    public static partial class ZenvimexAPIExtensions
    {
        /// <summary>
        /// The platform code sent as "plt": the operating system and the form factor, such as
        /// "android_phone", "android_tablet" or "android_tv".
        /// </summary>
        public static string ToZenvimexAPIPlatform(this IPlatformProperties platformProperties)
        {
            return platformProperties.ToZenvimexAPIDeviceOS() + "_" + platformProperties.ToZenvimexAPIFormFactor();
        }

        /// <summary>
        /// The form factor sent as "deviceType": "phone", "tablet", "tv", "desktop" or "unknown".
        /// </summary>
        public static string ToZenvimexAPIFormFactor(this IPlatformProperties platformProperties)
        {
            switch (platformProperties.DeviceFormFactor)
            {
                case FormFactor.Handset:
                    return "phone";
                case FormFactor.Tablet:
                    return "tablet";
                case FormFactor.TV:
                    return "tv";
                case FormFactor.Desktop:
                    return "desktop";
                default:
                    return "unknown";
            }
        }

        /// <summary>
        /// The operating system sent as "deviceOS", without its version: "android", "ios",
        /// "windows", "desktop" or "unknown".
        /// </summary>
        public static string ToZenvimexAPIDeviceOS(this IPlatformProperties platformProperties)
        {
            switch (platformProperties.OS)
            {
                case OSEnvironment.Android:
                    return "android";
                case OSEnvironment.iOS:
                    return "ios";
                case OSEnvironment.Windows:
                    return "windows";
                case OSEnvironment.Desktop:
                    return "desktop";
                default:
                    return "unknown";
            }
        }

        /// <summary>
        /// The operating system without its version, as push tags carry it; the same code as
        /// <see cref="ToZenvimexAPIDeviceOS"/>.
        /// </summary>
        public static string ToZenvimexAPIDeviceOSNoVersion(this IPlatformProperties platformProperties)
        {
            return platformProperties.ToZenvimexAPIDeviceOS();
        }

        /// <summary>
        /// The device model in upper case, or "UNKNOWN" when the device reports none.
        /// </summary>
        public static string ToZenvimexAPIModelNumber(this IPlatformProperties platformProperties)
        {
            var model = platformProperties.DeviceModelNumber;
            return string.IsNullOrWhiteSpace(model) ? "UNKNOWN" : model.Trim().ToUpperInvariant();
        }

        /// <summary>
        /// The connection name the stream keys start with: "wifi" on Wi-Fi (and when no network
        /// is reported, as for downloads), "mobile" on a mobile network.
        /// </summary>
        public static string ToZenvimexAPIConnection(this IPlatformProperties platformProperties)
        {
            return platformProperties.ConnectionType == ConnectionType.Mobile ? "mobile" : "wifi";
        }

        /// <summary>
        /// A completion from 0 to 1 as the API stores it: a whole percentage from 0 to 100, so
        /// 0.456 gives "46".
        /// </summary>
        public static string ToZenvimexAPICompletion(this double completion)
        {
            if (double.IsNaN(completion))
            {
                completion = 0;
            }
            var percent = Math.Round(Math.Max(0, Math.Min(1, completion)) * 100, MidpointRounding.AwayFromZero);
            return ((int)percent).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A completion percentage from the API (0 to 100) on the app's scale from 0 to 1.
        /// </summary>
        public static double ToProgressCompletion(this double apiCompletion)
        {
            if (double.IsNaN(apiCompletion))
            {
                return 0;
            }
            return Math.Max(0, Math.Min(100, apiCompletion)) / 100.0;
        }
    }
}
