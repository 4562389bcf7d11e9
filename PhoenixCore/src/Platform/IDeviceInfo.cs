namespace Phoenix.Core
{
    public interface IDeviceInfo
    {
    }
}
