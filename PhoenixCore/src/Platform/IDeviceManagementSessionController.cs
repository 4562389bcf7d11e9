namespace Phoenix.Core
{
    public partial interface IDeviceManagementSessionController
    {
    }
}
