namespace Zenvimex.Core
{
    public partial class PlaybackSessionService
    {
    }
}
