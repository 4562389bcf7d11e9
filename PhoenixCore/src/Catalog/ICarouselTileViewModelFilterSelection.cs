namespace Phoenix.Core
{
    public partial interface ICarouselTileViewModelFilterSelection
    {
    }
}
