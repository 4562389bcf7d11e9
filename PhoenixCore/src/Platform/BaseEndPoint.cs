using System;

namespace Phoenix.Core
{
    /// <summary>
    /// An endpoint built from <see cref="Host"/> and <see cref="Path"/>:
    /// SecureServerBase("a/b.php") gives "https://" + Host + "/" + Path + "/a/b.php", with single
    /// slashes between the parts.
    ///
    /// Every endpoint can be pointed at another server in one place: when
    /// <see cref="BaseAddressOverride"/> is set (by default from the environment variable
    /// PHOENIX_BASE_ADDRESS, such as "http://127.0.0.1:5080"), that scheme, host and port replace
    /// the scheme and the host part of <see cref="Host"/> for both plain and secure addresses;
    /// any path in Host and the endpoint's Path are kept.
    /// </summary>
    public partial class BaseEndPoint : IEndPoint
    {
        /// <summary>
        /// The name of the environment variable that <see cref="BaseAddressOverride"/> starts from.
        /// </summary>
        public const string BaseAddressVariable = "PHOENIX_BASE_ADDRESS";

        /// <summary>
        /// The scheme, host and port that replace every endpoint's own, or null to use each
        /// endpoint's Host. Read from PHOENIX_BASE_ADDRESS when the app starts; may be set in code.
        /// </summary>
        public static string BaseAddressOverride { get; set; } = Environment.GetEnvironmentVariable(BaseAddressVariable);

        public string Host { get; set; }

        public string Path { get; set; }

        public virtual string ServerBase(string customPath = "")
        {
            return BuildAddress("http", customPath);
        }

        public virtual string SecureServerBase(string customPath = "")
        {
            return BuildAddress("https", customPath);
        }

        private string BuildAddress(string scheme, string customPath)
        {
            var host = (Host ?? string.Empty).Trim();
            var hostPath = string.Empty;

            // A scheme written into Host wins over the default one.
            var schemeEnd = host.IndexOf("://", StringComparison.Ordinal);
            if (schemeEnd >= 0)
            {
                scheme = host.Substring(0, schemeEnd);
                host = host.Substring(schemeEnd + 3);
            }

            var slash = host.IndexOf('/');
            if (slash >= 0)
            {
                hostPath = host.Substring(slash + 1);
                host = host.Substring(0, slash);
            }

            var authority = scheme + "://" + host;
            var overrideAddress = BaseAddressOverride;
            if (!string.IsNullOrWhiteSpace(overrideAddress))
            {
                authority = overrideAddress.Trim().TrimEnd('/');
            }

            var address = authority + "/";
            foreach (var part in new[] { hostPath, Path, customPath })
            {
                if (!string.IsNullOrEmpty(part) && part.Trim('/').Length > 0)
                {
                    address = address.UrlCombine(part);
                }
            }
            return address;
        }
    }
}
