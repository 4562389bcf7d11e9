namespace Zenvimex.Core
{
    public partial class PinFlowWorker
    {
    }
}
