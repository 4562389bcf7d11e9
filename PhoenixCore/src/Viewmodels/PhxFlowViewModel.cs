using System.Threading.Tasks;

namespace Phoenix.Core
{
    public partial class PhxFlowViewModel : PhxViewModel
    {
        protected virtual void BackCommandExecute()
        {
            throw new System.NotImplementedException();
        }
        protected virtual void CloseCommandExecute()
        {
            throw new System.NotImplementedException();
        }
        public virtual string FlowName()
        {
            throw new System.NotImplementedException();
        }
        public virtual System.Threading.Tasks.Task Initialize()
        {
            throw new System.NotImplementedException();
        }
    }
}
