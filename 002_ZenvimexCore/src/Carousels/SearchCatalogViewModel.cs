/*
 * Catalog list for search results that also exposes the catalogs tagged "vod" and "live" as
 * bindable properties. Both are picked when the list is initialised.
 */
using Phoenix.Core.Carousels;
using System.Collections.Generic;
using System.Linq;

namespace Zenvimex.Core.Carousels
{
    public class SearchCatalogViewModel : PhxCatalogListViewModel<Canvas>
    {
        public const string VOD_CATALOG_TAG = "vod";
        public const string LIVE_CATALOG_TAG = "live";

        private IPhxCatalogViewModel _vodCatalog;
        public IPhxCatalogViewModel VODCatalog
        {
            get => _vodCatalog;
            set => SetProperty(ref _vodCatalog, value);
        }

        private IPhxCatalogViewModel _liveCatalog;
        public IPhxCatalogViewModel LiveCatalog
        {
            get => _liveCatalog;
            set => SetProperty(ref _liveCatalog, value);
        }

        public SearchCatalogViewModel(PhxObjectDataSource<Canvas> dataSource)
            : base(dataSource, new CanvasCatalogConverter())
        {
        }

        protected override void InitializeList(IEnumerable<IPhxCatalogViewModel> items)
        {
            base.InitializeList(items);
            // Takes the first catalog with a matching tag, or null if none matches; the same
            // applies to LiveCatalog below.
            VODCatalog = items.FirstOrDefault(arg => arg.Tag == VOD_CATALOG_TAG);
            LiveCatalog = items.FirstOrDefault(arg => arg.Tag == LIVE_CATALOG_TAG);
        }
    }
}
