namespace Phoenix.Core
{
    /// <summary>
    /// Shows the product tour.
    /// </summary>
    public partial interface ITourFlowWorker : IFlowWorker
    {
    }
}
