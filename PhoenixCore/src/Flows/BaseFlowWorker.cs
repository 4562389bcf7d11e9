using System.Threading.Tasks;

namespace Phoenix.Core
{
    public partial class BaseFlowWorker
    {
        public virtual Task<IFlowReceipt> ExecuteAsync()
        {
            throw new System.NotImplementedException();
        }
    }
}
