namespace Zenvimex.Core
{
    public partial class NativeAppFlowWorker
    {
    }
}
