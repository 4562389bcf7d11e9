namespace Zenvimex.Core.Services
{
    public class DownloadItem
    {
    }
}
