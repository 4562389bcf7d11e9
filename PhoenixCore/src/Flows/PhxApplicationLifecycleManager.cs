using System.Threading.Tasks;

namespace Phoenix.Core
{
    public partial class PhxApplicationLifecycleManager
    {
        public virtual Task OnStartAsync()
        {
            throw new System.NotImplementedException();
        }
        public virtual Task OnSleepAsync()
        {
            throw new System.NotImplementedException();
        }
        public virtual Task OnResumeAsync()
        {
            throw new System.NotImplementedException();
        }
        public virtual void ForceExitApp()
        {
            throw new System.NotImplementedException();
        }
    }
}
