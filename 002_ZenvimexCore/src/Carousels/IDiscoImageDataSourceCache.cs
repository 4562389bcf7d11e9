namespace Zenvimex.Core.Carousels
{
    /// <summary>
    /// Shared store of discovery events by event id, so tiles reuse an image lookup already made.
    /// </summary>
    public partial interface IDiscoImageDataSourceCache
    {
        /// <summary>
        /// Stores the asset under the key and returns the key.
        /// </summary>
        string Cache(AssetBase asset, string key);

        void Clear(string key);

        bool Contains(string key);

        /// <summary>
        /// The stored asset, or null when there is none.
        /// </summary>
        AssetBase Fetch(string key);
    }
}
