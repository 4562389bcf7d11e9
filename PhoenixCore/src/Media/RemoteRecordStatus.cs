namespace Phoenix.Core
{
    public partial class RemoteRecordStatus
    {
    }
}
