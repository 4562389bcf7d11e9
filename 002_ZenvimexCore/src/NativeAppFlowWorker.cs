/*
 * Reads and URL-decodes the "id" parameter, resolves the platform launcher and asks it to open
 * that app. It reports a reason code for each kind of failure, runs synchronously and returns a
 * completed task.
 */
using System.Net;
using System.Threading.Tasks;
using MvvmCross.Platform;
using Phoenix.Core;

namespace Zenvimex.Core
{
    /// <summary>
    /// Launches the installed app named by the "id" parameter, as app tiles do with
    /// "nativeapp_flow?id=com.example.app".
    /// </summary>
    public class NativeAppFlowWorker : BaseFlowWorker, INativeAppFlowWorker
    {
        public const string NATIVE_APP_FLOW_NAME = "nativeapp_flow";

        public override Task<IFlowReceipt> ExecuteAsync()
        {
            var receipt = new FlowReceipt(NATIVE_APP_FLOW_NAME, false);

            var appId = WebUtility.UrlDecode(ParameterOrDefault("id", string.Empty));
            // Null, empty or whitespace-only ids give "NoAppId" without touching the launcher.
            if (string.IsNullOrWhiteSpace(appId))
            {
                receipt.ErrorCode = "NoAppId";
                return Task.FromResult<IFlowReceipt>(receipt);
            }

            ILauncherAppService launcher;
            if (!Mvx.TryResolve<ILauncherAppService>(out launcher))
            {
                receipt.ErrorCode = "NoLauncher";
                return Task.FromResult<IFlowReceipt>(receipt);
            }

            // Trimmed so that surrounding spaces left after decoding do not reach the launcher.
            receipt.Success = launcher.LaunchApp(appId.Trim());
            if (!receipt.Success)
            {
                receipt.ErrorCode = "AppNotFound";
            }
            return Task.FromResult<IFlowReceipt>(receipt);
        }
    }
}
