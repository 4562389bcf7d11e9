namespace Phoenix.Core
{
    public class RemoteRecordStatus
    {
    }
}
