using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using MvvmCross.Platform;
using Newtonsoft.Json.Linq;

namespace Phoenix.Core
{
    /// <summary>
    /// The version rules from the setup bundle's "version" node: the oldest app version that
    /// may still run (minimumVersion), the newest release (currentVersion) and where to get it
    /// (upgradeUrl). The rules are read from XML attributes or child elements, or from JSON
    /// properties, of those names. The running app's version comes from the application
    /// properties given to the constructor, or resolved when none were given.
    /// </summary>
    public partial class VersionInfo
    {
        private IPlatformProperties _platformProperties;
        private IApplicationProperties _applicationProperties;

        public VersionInfo()
        {
        }

        public VersionInfo(IPlatformProperties platformProperties, IApplicationProperties applicationProperties)
        {
            _platformProperties = platformProperties;
            _applicationProperties = applicationProperties;
        }

        /// <summary>
        /// The oldest app version allowed to run; null when the bundle sets none.
        /// </summary>
        public string MinimumVersion { get; private set; }

        /// <summary>
        /// The newest released version, shown to the user when an upgrade is forced.
        /// </summary>
        public string CurrentVersionIdentifier { get; private set; }

        public string UpgradeUrl { get; private set; }

        /// <summary>
        /// The version of the running app, such as "2.4.1"; anything after the numeric part
        /// (a status suffix) is ignored when versions are compared.
        /// </summary>
        public string ApplicationVersion
        {
            get
            {
                var properties = _applicationProperties;
                if (properties == null && Mvx.CanResolve<IApplicationProperties>())
                {
                    properties = Mvx.Resolve<IApplicationProperties>();
                }
                return properties != null ? properties.Version : null;
            }
        }

        /// <summary>
        /// True when the running app is older than <see cref="MinimumVersion"/>. A version that
        /// is missing or cannot be read never forces an upgrade.
        /// </summary>
        public bool IsUpgradeRequired
        {
            get
            {
                var minimum = ParseVersion(MinimumVersion);
                var running = ParseVersion(ApplicationVersion);
                if (minimum == null || running == null)
                {
                    return false;
                }
                return CompareVersions(running, minimum) < 0;
            }
        }

        public VersionInfo Convert(XElement value, Type targetType, object parameter, CultureInfo culture)
        {
            var result = new VersionInfo(_platformProperties, _applicationProperties);
            if (value != null)
            {
                result.MinimumVersion = ReadXml(value, "minimumVersion");
                result.CurrentVersionIdentifier = ReadXml(value, "currentVersion");
                result.UpgradeUrl = ReadXml(value, "upgradeUrl");
            }
            return result;
        }

        public VersionInfo Convert(JToken value, Type targetType, object parameter, CultureInfo culture)
        {
            var result = new VersionInfo(_platformProperties, _applicationProperties);
            if (value != null)
            {
                result.MinimumVersion = value.GetNodeAtPath("minimumVersion").ValueOrDefault((string)null);
                result.CurrentVersionIdentifier = value.GetNodeAtPath("currentVersion").ValueOrDefault((string)null);
                result.UpgradeUrl = value.GetNodeAtPath("upgradeUrl").ValueOrDefault((string)null);
            }
            return result;
        }

        private static string ReadXml(XElement element, string name)
        {
            var attribute = element.Attribute(name);
            if (attribute != null)
            {
                return attribute.Value.Trim();
            }
            var child = element.Element(name);
            return child != null ? child.Value.Trim() : null;
        }

        /// <summary>
        /// The numeric components of a version, such as [2, 4, 1] for "2.4.1-b"; null when the
        /// text does not start with a number.
        /// </summary>
        private static List<int> ParseVersion(string version)
        {
            if (string.IsNullOrWhiteSpace(version))
            {
                return null;
            }

            var match = Regex.Match(version.Trim(), @"^\d+(\.\d+)*");
            if (!match.Success)
            {
                return null;
            }

            return match.Value.Split('.').Select(x => int.Parse(x, CultureInfo.InvariantCulture)).ToList();
        }

        private static int CompareVersions(List<int> left, List<int> right)
        {
            var length = Math.Max(left.Count, right.Count);
            for (int i = 0; i < length; i++)
            {
                var l = i < left.Count ? left[i] : 0;
                var r = i < right.Count ? right[i] : 0;
                if (l != r)
                {
                    return l.CompareTo(r);
                }
            }
            return 0;
        }
    }
}
