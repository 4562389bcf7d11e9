namespace Zenvimex.Core
{
    public class PlaybackSessionService
    {
    }
}
