namespace Phoenix.Core
{
    public class PlaybackSessionInfo
    {
    }
}
