namespace Phoenix.Core
{
    public class CarouselTileViewModelFilterSelection
    {
    }
}
