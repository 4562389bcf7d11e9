namespace Zenvimex.Core
{
    public class NativeLoginFlowWorker
    {
    }
}
