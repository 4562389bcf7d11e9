using System.Collections.Generic;

namespace Phoenix.Core.Carousels
{
    public class PhxCatalogListViewModel<T>
    {
        protected virtual void InitializeList(IEnumerable<IPhxCatalogViewModel> items)
        {
            throw new System.NotImplementedException();
        }
    }
}
