using System.Collections.Generic;
using System.Threading.Tasks;
using Phoenix.Core;
using Zenvimex.Core;

namespace Zenvimex.Go.Core
{
    public partial class BaseSearchViewModel : PhxToolbarViewModel
    {
        public virtual IList<AssetBase> CurrentSearchResults
        {
            get { throw new System.NotImplementedException(); }
        }

        protected virtual Task TransitionResultsState()
        {
            throw new System.NotImplementedException();
        }
    }
}
