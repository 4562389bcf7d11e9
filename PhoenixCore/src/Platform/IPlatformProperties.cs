using System;

namespace Phoenix.Core
{
    /// <summary>
    /// What the app knows about the device it runs on: identity, operating system, form factor
    /// and the current network. The platform layer registers the implementation.
    /// </summary>
    public partial interface IPlatformProperties
    {
        /// <summary>
        /// A stable identifier of this device, sent to the server with every device-bound call.
        /// </summary>
        string DeviceID { get; }

        /// <summary>
        /// The name the user gave the device.
        /// </summary>
        string DeviceNickName { get; }

        string DeviceModelNumber { get; }

        string DeviceManufacturer { get; }

        /// <summary>
        /// The device class, such as "MEDIAPLAYER" for a set-top box; checked against the setup
        /// bundle's unsupported classes.
        /// </summary>
        string DeviceClass { get; }

        string Device { get; }

        string Firmware { get; }

        string Serial { get; }

        /// <summary>
        /// The version of the device's setup app, where it has one.
        /// </summary>
        string SetupVersion { get; }

        /// <summary>
        /// The content protection level the device supports.
        /// </summary>
        string SecurityLevel { get; }

        /// <summary>
        /// Non-empty when the device is rooted or otherwise not secure; it is appended to the
        /// reported app version and stops protected downloads.
        /// </summary>
        string RssStatus { get; }

        OSEnvironment OS { get; }

        string OSVersion { get; }

        FormFactor DeviceFormFactor { get; }

        /// <summary>
        /// The network the device is connected through now; None when it has no connection.
        /// </summary>
        ConnectionType ConnectionType { get; }

        /// <summary>
        /// Raised when <see cref="ConnectionType"/> changes.
        /// </summary>
        event EventHandler<OnConnectionTypeChangedEventArgs> onConnectionChanged;
    }
}
