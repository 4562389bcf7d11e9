namespace Phoenix.Core
{
    public partial interface IDownloadService
    {
    }
}
