namespace Phoenix.Core
{
    public class DownloadFlowOperation
    {
    }
}
