namespace Zenvimex.Core
{
    public partial class BrowserLoginFlowWorker
    {
    }
}
