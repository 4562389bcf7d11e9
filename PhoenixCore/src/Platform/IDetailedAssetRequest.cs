namespace Phoenix.Core
{
    /// <summary>
    /// A request for the full details of one asset, looked up by exactly one of its ids.
    /// </summary>
    public partial interface IDetailedAssetRequest : IDataRequest
    {
        IDetailedAssetRequest WithAssetId(string assetId);

        IDetailedAssetRequest WithShowId(string showId);

        IDetailedAssetRequest WithProgramId(string programId);

        /// <summary>
        /// Looks up a live guide event; the id starts with the three-character channel code.
        /// </summary>
        IDetailedAssetRequest WithEventId(string eventId);
    }
}
