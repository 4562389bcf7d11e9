namespace OBSAFEN.Core
{
    public class PlaybackPreferences
    {
    }
}
