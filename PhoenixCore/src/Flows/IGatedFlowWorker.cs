namespace Phoenix.Core
{
    /// <summary>
    /// Keeps the user at the marketing gate until they sign in or leave.
    /// </summary>
    public partial interface IGatedFlowWorker : IFlowWorker
    {
        /// <summary>
        /// An error to show once the gate is open.
        /// </summary>
        IGatedFlowWorker WithErrorCode(string errorCode);

        IGatedFlowWorker WithErrorMessage(IFormattedText errorMessage);

        /// <summary>
        /// True follows a queued deep link once the gate closes.
        /// </summary>
        IGatedFlowWorker WithNavigationToDeeplink(bool navigate);
    }
}
