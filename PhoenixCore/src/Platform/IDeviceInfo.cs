namespace Phoenix.Core
{
    /// <summary>
    /// A device registered to the user's account.
    /// </summary>
    public partial interface IDeviceInfo
    {
        string DeviceId { get; }

        /// <summary>
        /// The name the device was registered under.
        /// </summary>
        string DeviceNickname { get; }

        /// <summary>
        /// A static device (such as a set-top box) can never be deregistered to make room.
        /// </summary>
        bool IsStaticDevice { get; }

        /// <summary>
        /// True for the device the list was asked from.
        /// </summary>
        bool self { get; }
    }
}
