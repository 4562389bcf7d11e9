/*
 * Configured through WithDownloadFlowOperation and then run with ExecuteAsync. Only the delete
 * operation does anything: it asks the download manager to purge the asset, and the receipt
 * reports the purge result.
 */
using System.Threading.Tasks;
using Phoenix.Core;
using Zenvimex.API.Authentication;
using Zenvimex.Core.Interfaces;

namespace Zenvimex.Core
{
    /// <summary>
    /// Runs a download operation on an asset through the download manager: deleting what was
    /// downloaded for it.
    /// </summary>
    public class DownloadFlowWorker : AssetFlowWorker, IDownloadFlowWorker
    {
        public const string DOWNLOAD_FLOW_NAME = "DOWNLOADFLOW";

        readonly IDownloadManager _downloadManager;
        DownloadFlowOperation _operation;

        public DownloadFlowWorker(IDownloadManager downloadManager, IZenvimexAPIService apiService, IZenvimexAuthenticationSession authSession)
            : base(apiService, authSession)
        {
            _downloadManager = downloadManager;
        }

        /// <summary>
        /// Returns the same worker so that it can be chained straight into ExecuteAsync.
        /// </summary>
        public IDownloadFlowWorker WithDownloadFlowOperation(DownloadFlowOperation operation)
        {
            _operation = operation;
            return this;
        }

        public override async Task<IFlowReceipt> ExecuteAsync()
        {
            // The && short-circuits, so any other operation, including an unset one, gives a
            // failed receipt without calling Purge.
            var success = _operation == DownloadFlowOperation.DeleteAssociatedContent && await _downloadManager.Purge(Asset as AssetBase);
            return new FlowReceipt(DOWNLOAD_FLOW_NAME, success);
        }
    }
}
