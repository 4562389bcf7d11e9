namespace Zenvimex.Core.Services
{
    public partial class DownloadItemContentInfo
    {
    }
}
