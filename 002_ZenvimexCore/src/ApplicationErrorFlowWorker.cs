using System.Threading.Tasks;
using Phoenix.Core;

namespace Zenvimex.Core
{
    /// <summary>
    /// Reports an application error to analytics and, unless the prompt is suppressed, shows it
    /// with the copy registered for its error code (the error's own text when there is none).
    /// Registered as a single shared instance, so the error and the suppress flag are taken and
    /// cleared when a run starts.
    /// </summary>
    public class ApplicationErrorFlowWorker : BaseFlowWorker, IApplicationErrorFlowWorker
    {
        public const string APPLICATION_ERROR_FLOW_NAME = "APPLICATIONERRORFLOW";

        private readonly object _gate = new object();
        private readonly IFlowFactory _flowFactory;
        private ErrorMessage _error;
        private bool _suppressPrompt;

        public ApplicationErrorFlowWorker(IFlowFactory flowFactory)
        {
            _flowFactory = flowFactory;
        }

        public IApplicationErrorFlowWorker WithApplicationError(ErrorMessage error)
        {
            lock (_gate)
            {
                _error = error;
            }
            return this;
        }

        public IApplicationErrorFlowWorker WithSuppressPrompt(bool suppressPrompt)
        {
            lock (_gate)
            {
                _suppressPrompt = suppressPrompt;
            }
            return this;
        }

        public override async Task<IFlowReceipt> ExecuteAsync()
        {
            ErrorMessage error;
            bool suppressPrompt;
            lock (_gate)
            {
                error = _error;
                suppressPrompt = _suppressPrompt;
                _error = null;
                _suppressPrompt = false;
            }

            var receipt = new FlowReceipt(APPLICATION_ERROR_FLOW_NAME, true);
            if (error == null)
            {
                return receipt;
            }

            var errorCode = !string.IsNullOrEmpty(error.ErrorCode)
                ? error.ErrorCode
                : error.Category.ToReportingErrorCode();

            receipt.ErrorCode = errorCode;
            receipt.ErrorMessage = new PhxFormattedText(error.ErrorMsg ?? errorCode);

            this.AnalyticsEventBuilderWithId("Error").WithErrorCode(errorCode, error.Context).Publish();

            if (!suppressPrompt)
            {
                var prompt = await _flowFactory.ResolveFlowWorker<IPromptFlowWorker>()
                                               .ToErrorPromptAsync(errorCode, error.ErrorMsg ?? string.Empty);
                prompt.WithCreator(error.Sender);
                prompt.WithNavigationContext(NavigationContext);
                var promptReceipt = await prompt.ExecuteAsync();
                receipt.AppendReceipt(promptReceipt);
            }

            return receipt;
        }
    }
}
