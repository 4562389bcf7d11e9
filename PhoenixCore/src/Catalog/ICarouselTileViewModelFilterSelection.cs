namespace Phoenix.Core
{
    /// <summary>
    /// Which carousel tile filters apply (for example to what plays next after a tile).
    /// </summary>
    public partial interface ICarouselTileViewModelFilterSelection
    {
        bool IsSelected(ICarouselTileViewModelFilter filter);
    }
}
