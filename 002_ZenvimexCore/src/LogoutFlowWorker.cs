namespace Zenvimex.Core
{
    public partial class LogoutFlowWorker
    {
    }
}
