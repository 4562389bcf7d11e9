namespace Phoenix.Core
{
    /// <summary>
    /// Shows the PIN screen to set, change or verify the parental PIN.
    /// </summary>
    public partial interface IPinFlowWorker : IFlowWorker
    {
        IPinFlowWorker WithOperation(PinFlowOperation operation);

        IPinFlowWorker WithContext(PinFlowContext context);
    }
}
