namespace Phoenix.Core
{
    /// <summary>
    /// Reports an application error and, unless suppressed, shows it to the user.
    /// </summary>
    public partial interface IApplicationErrorFlowWorker : IFlowWorker
    {
        IApplicationErrorFlowWorker WithApplicationError(ErrorMessage error);

        IApplicationErrorFlowWorker WithSuppressPrompt(bool suppressPrompt);
    }
}
