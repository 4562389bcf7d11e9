namespace Phoenix.Core
{
    public partial class PlaybackFailedAuthRequiredMessage
    {
    }
}
