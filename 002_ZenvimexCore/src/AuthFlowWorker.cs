namespace Zenvimex.Core
{
    public partial class AuthFlowWorker
    {
    }
}
