namespace Zenvimex.Core
{
    public class LogoutFlowWorker
    {
    }
}
