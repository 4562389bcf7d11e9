namespace Phoenix.Core
{
    public class PlaybackFailedAuthRequiredMessage
    {
    }
}
