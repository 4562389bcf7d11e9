using System.Collections.Generic;

namespace Phoenix.Core.Carousels
{
    public partial class PhxCatalogListViewModel<T>
    {
        protected virtual void InitializeList(IEnumerable<IPhxCatalogViewModel> items)
        {
            throw new System.NotImplementedException();
        }
    }
}
