namespace Phoenix.Core
{
    public partial class DownloadFlowOperation
    {
    }
}
