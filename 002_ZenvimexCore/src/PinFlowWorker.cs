namespace Zenvimex.Core
{
    public class PinFlowWorker
    {
    }
}
