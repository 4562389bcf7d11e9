namespace Phoenix.Core
{
    public partial class VideoStream
    {
    }
}
