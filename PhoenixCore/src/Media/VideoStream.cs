namespace Phoenix.Core
{
    public class VideoStream
    {
    }
}
