namespace Zenvimex.Core
{
    public partial class ResetViewStackFlowWorker
    {
    }
}
