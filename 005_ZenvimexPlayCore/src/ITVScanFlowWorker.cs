/*
 * Flow worker contract adding an auto-scan switch whose setter returns an ITVScanFlowWorker.
 */
using Zenvimex.Go.Core;
using Phoenix.Core;

namespace Zenvimex.Play.Core
{
    public interface ITVScanFlowWorker : IFlowWorker
    {
        ITVScanFlowWorker WithAutoScan(bool autoScan);
    }
}
