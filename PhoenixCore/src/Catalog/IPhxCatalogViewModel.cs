using System.Threading.Tasks;

namespace Phoenix.Core.Carousels
{
    /// <summary>
    /// A catalog row as the catalog list sees it.
    /// </summary>
    public partial interface IPhxCatalogViewModel
    {
        /// <summary>
        /// The row's tag from the canvas, used to pick out special rows.
        /// </summary>
        string Tag { get; }

        int ItemCount { get; }

        /// <summary>
        /// The render mode of the row's tiles, from its first tile.
        /// </summary>
        PhxCatalogItemRenderMode ItemRenderHint { get; }

        /// <summary>
        /// Loads the row's tiles and starts its updates.
        /// </summary>
        Task Initialize();

        /// <summary>
        /// Stops the row's updates and releases its sources.
        /// </summary>
        Task Finalize();
    }
}
