using Phoenix.Core;
namespace Zenvimex.Core
{
    public partial class OfflineViewModel : PhxFlowViewModel
    {
        public virtual string FlowName()
        {
            throw new System.NotImplementedException();
        }
        protected virtual void ViewVisibilityChanged(bool becameVisible)
        {
            throw new System.NotImplementedException();
        }
        public virtual void Cleanup()
        {
            throw new System.NotImplementedException();
        }
    }
}
