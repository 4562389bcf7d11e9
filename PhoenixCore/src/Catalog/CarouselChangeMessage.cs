namespace Phoenix.Core
{
    public class CarouselChangeMessage
    {
    }
}
