namespace Zenvimex.Core
{
    public partial class NativeLoginFlowWorker
    {
    }
}
