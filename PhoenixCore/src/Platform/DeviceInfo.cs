namespace Phoenix.Core
{
    public partial class DeviceInfo
    {
    }
}
