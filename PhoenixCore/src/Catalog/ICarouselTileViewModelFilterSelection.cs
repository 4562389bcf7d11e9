namespace Phoenix.Core
{
    public interface ICarouselTileViewModelFilterSelection
    {
    }
}
