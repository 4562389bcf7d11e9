namespace Zenvimex.Core
{
    public class NativeAppFlowWorker
    {
    }
}
