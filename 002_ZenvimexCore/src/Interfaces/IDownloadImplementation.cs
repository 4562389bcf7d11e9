/*
 * Download engine. Start, Resume, Pause and Stop without arguments take no item. The overloads
 * that take an IDownloadItem start, pause or activate one item and return Task<bool>. Purge
 * accepts either an IDownloadItem or a DownloadItemContentInfo, and the directory path takes an
 * optional file name that defaults to empty.
 */
using System.Threading.Tasks;

namespace Zenvimex.Core.Interfaces
{
    public interface IDownloadImplementation
    {
        void Start();
        void Resume();
        void Pause();
        void Stop();
        Task<bool> Start(IDownloadItem item);
        Task<bool> Pause(IDownloadItem item);
        void Purge(IDownloadItem item);

        void Purge( Zenvimex.Core.Services.DownloadItemContentInfo item );

        Task<bool> ActivateDownload(IDownloadItem item);
        string DownloadDirectoryPath(string filename = "");
        Task PrintDownloadDirectoryContents();
    }
}
