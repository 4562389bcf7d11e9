/*
 * Lists Canvas items from a given data source, each converted by a new CanvasCatalogConverter.
 */
using Phoenix.Core.Carousels;

namespace Zenvimex.Core.Carousels
{
    public class CategoryTreeCatalogViewModel : PhxCatalogListViewModel<Canvas>
    {
        public CategoryTreeCatalogViewModel(IPhxObjectDataSource<Canvas> dataSource)
            : base(dataSource, new CanvasCatalogConverter())
        {
        }
    }
}
