namespace Zenvimex.Core
{
    public class AuthFlowWorker
    {
    }
}
