namespace Phoenix.Core
{
    public partial class CarouselTileViewModelFilterSelection
    {
    }
}
