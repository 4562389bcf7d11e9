namespace Zenvimex.Core
{
    public class ProviderFlowWorker
    {
    }
}
