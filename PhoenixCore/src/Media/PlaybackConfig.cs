namespace Phoenix.Core
{
    public partial class PlaybackConfig
    {
    }
}
