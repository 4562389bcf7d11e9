namespace Phoenix.Core
{
    public class DeviceInfo
    {
    }
}
