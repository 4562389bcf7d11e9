namespace Phoenix.Core
{
    public partial interface ICarouselTileViewModelFilter
    {
    }
}
