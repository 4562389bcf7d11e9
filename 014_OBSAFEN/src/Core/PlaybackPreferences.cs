namespace OBSAFEN.Core
{
    public partial class PlaybackPreferences
    {
    }
}
