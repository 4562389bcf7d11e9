using System;

namespace Phoenix.Core
{
    public static partial class ConnectionTypeExtensions
    {
        /// <summary>
        /// Reads a connection type written by <c>ToString()</c> or by hand ("wifi", "Mobile",
        /// "cellular", ...), ignoring case. Empty or unrecognised text gives
        /// <paramref name="defaultValue"/>.
        /// </summary>
        public static ConnectionType ToConnectionType(this string value, ConnectionType defaultValue = ConnectionType.None)
        {
            ConnectionType parsed;
            if (!string.IsNullOrWhiteSpace(value) && Enum.TryParse(value.Trim(), true, out parsed) && Enum.IsDefined(typeof(ConnectionType), parsed))
            {
                return parsed;
            }
            return defaultValue;
        }
    }
}
