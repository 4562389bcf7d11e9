using Phoenix.Core;
namespace Zenvimex.Core
{
    public partial class PinViewModel : PhxFlowViewModel
    {
        protected virtual void BackCommandExecute()
        {
            throw new System.NotImplementedException();
        }
        protected virtual void CloseCommandExecute()
        {
            throw new System.NotImplementedException();
        }
    }
}
