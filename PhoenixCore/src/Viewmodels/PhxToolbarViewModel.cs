using System.Collections.Generic;
using System.Threading.Tasks;

namespace Phoenix.Core
{
    public partial class PhxToolbarViewModel : PhxViewModel
    {
        public virtual string Context { get; }
        public virtual Task Initialize()
        {
            throw new System.NotImplementedException();
        }
        public virtual void Update(Dictionary<string, string> properties)
        {
            throw new System.NotImplementedException();
        }
        public virtual Task<bool> HandleBack()
        {
            throw new System.NotImplementedException();
        }
    }
}
