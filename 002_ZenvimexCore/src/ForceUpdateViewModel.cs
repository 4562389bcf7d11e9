using Phoenix.Core;
namespace Zenvimex.Core
{
    public class ForceUpdateViewModel : PhxFlowViewModel
    {
    }
}
