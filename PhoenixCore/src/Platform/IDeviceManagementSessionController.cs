namespace Phoenix.Core
{
    public interface IDeviceManagementSessionController
    {
    }
}
