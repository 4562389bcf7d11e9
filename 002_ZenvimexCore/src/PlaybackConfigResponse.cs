namespace Zenvimex.Core
{
    public partial class PlaybackConfigResponse
    {
    }
}
