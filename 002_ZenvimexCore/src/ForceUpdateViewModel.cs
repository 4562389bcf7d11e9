using Phoenix.Core;
namespace Zenvimex.Core
{
    public partial class ForceUpdateViewModel : PhxFlowViewModel
    {
    }
}
