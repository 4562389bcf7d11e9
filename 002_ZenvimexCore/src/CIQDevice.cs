namespace Zenvimex.Core
{
    /// <summary>
    /// A set-top box of the user's that can be told to change channel or record.
    /// </summary>
    public partial class CIQDevice
    {
        public string DeviceId { get; set; }
        public string DeviceName { get; set; }
    }
}
