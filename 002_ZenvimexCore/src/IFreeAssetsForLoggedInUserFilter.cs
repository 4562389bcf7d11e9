using Phoenix.Core;

namespace Zenvimex.Core
{
    /// <summary>
    /// Hides assets offered free to signed-out users once the user has signed in.
    /// </summary>
    public partial interface IFreeAssetsForLoggedInUserFilter : ICarouselTileViewModelFilter
    {
    }
}
