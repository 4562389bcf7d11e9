using MvvmCross.Core.ViewModels;
using System.Threading.Tasks;

namespace Phoenix.Core
{
    public partial class PhxViewModel : MvxViewModel, IPhxViewModel
    {
        protected virtual void ViewVisibilityChanged(bool becameVisible)
        {
            throw new System.NotImplementedException();
        }
        protected virtual void CloseCommandExecute()
        {
            throw new System.NotImplementedException();
        }
        public virtual Task Initialize()
        {
            throw new System.NotImplementedException();
        }
        public virtual Task Finalize()
        {
            throw new System.NotImplementedException();
        }
    }
}
