namespace Phoenix.Core
{
    /// <summary>
    /// A prompt shown as a popover of the given type.
    /// </summary>
    public partial interface IPopoverFlowWorker : IPromptFlowWorker
    {
        IPopoverFlowWorker WithPopoverType(PhxPopoverType popoverType);
    }
}
