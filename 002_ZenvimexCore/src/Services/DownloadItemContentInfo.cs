namespace Zenvimex.Core.Services
{
    public class DownloadItemContentInfo
    {
    }
}
