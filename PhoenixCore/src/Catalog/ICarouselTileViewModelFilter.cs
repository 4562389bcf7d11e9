namespace Phoenix.Core
{
    public interface ICarouselTileViewModelFilter
    {
    }
}
