using System;
using System.Globalization;
using System.Xml.Linq;

namespace Phoenix.Core
{
    /// <summary>
    /// A registered device as the server lists it. <see cref="Convert"/> reads one device entry:
    /// its DeviceID, DeviceNickname and IsStaticDevice, each given as a child element or an
    /// attribute.
    /// </summary>
    public partial class DeviceInfo : IDeviceInfo
    {
        public string DeviceId { get; set; }

        public string DeviceNickname { get; set; }

        public bool IsStaticDevice { get; set; }

        public bool self { get; set; }

        public DeviceInfo Convert(XElement value, Type targetType, object parameter, CultureInfo culture)
        {
            var device = new DeviceInfo();
            if (value != null)
            {
                device.DeviceId = Read(value, "DeviceID") ?? string.Empty;
                device.DeviceNickname = Read(value, "DeviceNickname") ?? string.Empty;
                device.IsStaticDevice = ValueConversion.Convert(Read(value, "IsStaticDevice"), false);
                device.self = ValueConversion.Convert(Read(value, "self"), false);
            }
            return device;
        }

        private static string Read(XElement element, string name)
        {
            var child = element.Element(name);
            if (child != null)
            {
                return child.Value.Trim();
            }
            var attribute = element.Attribute(name);
            return attribute != null ? attribute.Value.Trim() : null;
        }
    }
}
