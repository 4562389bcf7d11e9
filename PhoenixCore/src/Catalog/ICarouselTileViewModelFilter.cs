using System.Threading.Tasks;

namespace Phoenix.Core
{
    /// <summary>
    /// Decides which carousel tiles stay on a page.
    /// </summary>
    public partial interface ICarouselTileViewModelFilter
    {
        /// <summary>
        /// Prepares the filter with every filter switched on.
        /// </summary>
        Task InitialiseFilterAsync();

        /// <summary>
        /// Prepares the filter with the given filters switched on.
        /// </summary>
        Task InitialiseFilterAsync(ICarouselTileViewModelFilterSelection filterSelection);

        /// <summary>
        /// Whether the tile stays.
        /// </summary>
        bool ShouldBeRetained<T>(T viewModel);
    }
}
