namespace Zenvimex.Core
{
    public partial class ProviderFlowWorker
    {
    }
}
