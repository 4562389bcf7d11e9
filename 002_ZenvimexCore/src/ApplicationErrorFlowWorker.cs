namespace Zenvimex.Core
{
    public class ApplicationErrorFlowWorker
    {
    }
}
