namespace Phoenix.Core
{
    public partial class CarouselChangeMessage
    {
    }
}
