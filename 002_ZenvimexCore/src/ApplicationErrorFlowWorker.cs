namespace Zenvimex.Core
{
    public partial class ApplicationErrorFlowWorker
    {
    }
}
