namespace Zenvimex.Core
{
    public class BrowserLoginFlowWorker
    {
    }
}
