namespace Phoenix.Core
{
    public partial class PlaybackSessionInfo
    {
    }
}
