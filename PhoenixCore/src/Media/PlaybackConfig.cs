namespace Phoenix.Core
{
    public class PlaybackConfig
    {
    }
}
