/*
 * Catalog list view model whose breadcrumb text comes from app copy. The constructor registers the
 * given copy key, and ApplyAsync's callback sets Breadcrumb from the returned item whose Id
 * matches that key.
 */
using MvvmCross.Platform;
using Phoenix.Core;
using Phoenix.Core.Carousels;

namespace Zenvimex.Core.Carousels
{
    public class BaseCatalogViewModel : PhxCatalogListViewModel<Canvas>
    {
        public BaseCatalogViewModel(string breadCrumbCopyKey, IPhxObjectDataSource<Canvas> dataSource)
            : base(dataSource, new CanvasCatalogConverter())
        {
            var copySetter = MvvmCross.Platform.Mvx.Resolve<IAppCopySetter>();
            copySetter.RegisterCopy(breadCrumbCopyKey);

            // Not awaited, so Breadcrumb can be set after the constructor returns.
            copySetter.ApplyAsync((formattedItems) =>
            {
                foreach (IFormattedText item in formattedItems)
                {
                    if (item.Id == breadCrumbCopyKey)
                    {
                        Breadcrumb = item.StringValue;
                    }
                }
            });
        }
    }
}
