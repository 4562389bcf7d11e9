namespace Zenvimex.Core
{
    public class PlaybackConfigResponse
    {
    }
}
