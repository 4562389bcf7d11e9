namespace Phoenix.Core
{
    public partial interface IDeviceInfo
    {
    }
}
