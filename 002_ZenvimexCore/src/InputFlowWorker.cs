namespace Zenvimex.Core
{
    public class InputFlowWorker
    {
    }
}
