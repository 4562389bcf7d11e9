namespace Phoenix.Core
{
    public interface IDownloadService
    {
    }
}
