using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Platform;
using Phoenix.Core;
using Zenvimex.Core;
using Zenvimex.Core.Interfaces;
using Zenvimex.Core.Services;

namespace Zenvimex.Go.Core.Droid
{
    /// <summary>
    /// The phone's download engine: fetches an item's file from the download address of its
    /// download config into the "downloads" folder of the app's own data folder, keeps the
    /// licence its activation returns, and deletes the file on purge. Stop and Pause cancel the
    /// transfers running; Start and Resume let new ones run.
    /// </summary>
    public class GoDownloadImplementation : BaseDownloadImplementation
    {
        static readonly HttpClient _http = new HttpClient();
        CancellationTokenSource _transfers = new CancellationTokenSource();

        /// <summary>The licence of the last activated download.</summary>
        public string License { get; private set; }

        public override void Start()
        {
            Resume();
        }

        public override void Resume()
        {
            if (_transfers.IsCancellationRequested)
            {
                _transfers = new CancellationTokenSource();
            }
        }

        public override void Pause()
        {
            _transfers.Cancel();
        }

        public override void Stop()
        {
            _transfers.Cancel();
        }

        public override Task<bool> Pause(IDownloadItem item)
        {
            item.DownloadState = DownloadState.Paused;
            return Task.FromResult(true);
        }

        public override void Purge(IDownloadItem item)
        {
            if (!string.IsNullOrEmpty(item.DownloadPath) && File.Exists(item.DownloadPath))
            {
                File.Delete(item.DownloadPath);
            }
            item.DownloadPath = null;
        }

        public override void Purge(DownloadItemContentInfo contentInfo)
        {
            if (!string.IsNullOrEmpty(contentInfo?.Path) && File.Exists(contentInfo.Path))
            {
                File.Delete(contentInfo.Path);
            }
        }

        /// <summary>Gets the item's download config, then its file.</summary>
        public override async Task<bool> Start(IDownloadItem item)
        {
            return await GetDownloadConfigAsync(item) && !string.IsNullOrEmpty(item.DownloadUrl) && await ImplQueueDownload(item);
        }

        public override string DownloadDirectoryPath(string filename = "")
        {
            var folder = Path.Combine(Mvx.Resolve<ISpecialFoldersService>().GetOrCreateSpecialFolderPath(SpecialFolderType.ApplicationSpecific), "downloads");
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, filename);
        }

        public override void SetLicense(string licenceParams)
        {
            License = licenceParams;
        }

        /// <summary>Copies the file at the item's download address into the downloads folder.</summary>
        public override async Task<bool> ImplQueueDownload(IDownloadItem item)
        {
            var path = DownloadDirectoryPath(item.Id + ".mp4");
            try
            {
                using (var response = await _http.GetAsync(item.DownloadUrl, _transfers.Token))
                {
                    response.EnsureSuccessStatusCode();
                    File.WriteAllBytes(path, await response.Content.ReadAsByteArrayAsync());
                }
            }
            catch (HttpRequestException)
            {
                return false;
            }
            catch (System.OperationCanceledException)
            {
                return false;
            }

            item.DownloadPath = path;
            item.DownloadProgress = 100;
            item.DownloadState = DownloadState.Downloaded;
            return true;
        }

        public override Task<bool> ImplActivateDownload(IDownloadItem item, string licence)
        {
            SetLicense(licence);
            return Task.FromResult(true);
        }
    }
}
