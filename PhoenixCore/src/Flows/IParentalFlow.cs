namespace Phoenix.Core
{
    /// <summary>
    /// Guards the parental settings, or sets up a PIN on the fly.
    /// </summary>
    public partial interface IParentalFlow : IFlowWorker
    {
        IParentalFlow WithOperation(ParentalOperation operation);
    }
}
