using Phoenix.Core;

namespace Zenvimex.Core
{
    /// <summary>
    /// Keeps only tiles whose asset suits the user's age preference.
    /// </summary>
    public partial interface IAgePreferenceFilter : ICarouselTileViewModelFilter
    {
    }
}
