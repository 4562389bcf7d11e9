namespace Zenvimex.Play.Core
{
    public partial class PlayTVGatedFlowWorker
    {
    }
}
