namespace Zenvimex.Core
{
    public partial class InputFlowWorker
    {
    }
}
