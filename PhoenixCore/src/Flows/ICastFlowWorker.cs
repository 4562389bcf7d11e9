namespace Phoenix.Core
{
    /// <summary>
    /// Sends an asset to the connected cast receiver.
    /// </summary>
    public partial interface ICastFlowWorker : IAssetFlowWorker
    {
        ICastFlowWorker WithPlayerBehaviour(PlayerBehaviour playerBehaviour);

        /// <summary>
        /// Where to start, as a fraction of the asset's length.
        /// </summary>
        ICastFlowWorker WithCompletion(double completion);
    }
}
