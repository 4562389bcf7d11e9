using System.Threading.Tasks;

namespace Phoenix.Core
{
    /// <summary>
    /// A screen that is a step of a flow. The flow worker navigates to it and awaits
    /// <see cref="FlowCompletionSource"/>; the screen completes it with its receipt. Leaving the
    /// screen by back or close, or its being closed by navigation, completes it unsuccessfully, so
    /// the worker never waits on a screen that is gone.
    /// </summary>
    public partial class PhxFlowViewModel : PhxViewModel
    {
        public PhxFlowViewModel()
        {
            FlowCompletionSource = new TaskCompletionSource<IFlowReceipt>(TaskCreationOptions.RunContinuationsAsynchronously);
        }

        public TaskCompletionSource<IFlowReceipt> FlowCompletionSource { get; protected set; }

        /// <summary>The name of the flow written into the receipts; the route name unless overridden.</summary>
        public virtual string FlowName()
        {
            return NavigationRequest?.Name ?? GetType().Name;
        }

        public override Task Initialize()
        {
            return base.Initialize();
        }

        protected override void BackCommandExecute()
        {
            CompleteUnsuccessfully();
            base.BackCommandExecute();
        }

        protected override void CloseCommandExecute()
        {
            CompleteUnsuccessfully();
            base.CloseCommandExecute();
        }

        public override async Task Finalize()
        {
            CompleteUnsuccessfully();
            await base.Finalize();
        }

        /// <summary>
        /// Makes the screen ready for another pass of its flow: a completed
        /// <see cref="FlowCompletionSource"/> is replaced by a new one to await.
        /// </summary>
        public virtual void Reset()
        {
            if (FlowCompletionSource.Task.IsCompleted)
            {
                FlowCompletionSource = new TaskCompletionSource<IFlowReceipt>(TaskCreationOptions.RunContinuationsAsynchronously);
            }
        }

        /// <summary>Completes the flow with an unsuccessful receipt unless it has completed already.</summary>
        protected void CompleteUnsuccessfully()
        {
            if (!FlowCompletionSource.Task.IsCompleted)
            {
                FlowCompletionSource.TrySetResult(new FlowReceipt(FlowName(), false));
            }
        }
    }
}
