namespace Zenvimex.Core
{
    public class ResetViewStackFlowWorker
    {
    }
}
