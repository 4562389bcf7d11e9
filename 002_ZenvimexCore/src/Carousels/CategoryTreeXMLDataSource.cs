/*
 * Fetches a category tree from the API and turns its XML into a Canvas. The constructor stores the
 * root node, filter, show-all flag and sort order. FetchAsync builds the request from these
 * values, parses the response and passes the result to OnFetch before returning it.
 */
using System.Threading.Tasks;
using Zenvimex.API;
using Phoenix.Core;
using Zenvimex.Core.API;
using MvvmCross.Platform;
using Phoenix.Core.Carousels;

namespace Zenvimex.Core.Carousels
{
	public class CategoryTreeXMLDataSource : XMLCanvasDataSource
    {
        private readonly IZenvimexAPIFactory _zenvimexApiFactory;
        private readonly string _rootNode;
        private readonly string _filter;
        private readonly bool _showAll;
        private readonly CategorySortOrder _sortOrder;

        public CategoryTreeXMLDataSource(string rootNode, string filter, bool showAll, CategorySortOrder sortOrder)
        {
            // The factory comes from the MvvmCross service locator, so it must be registered
            // before this constructor runs.
            _zenvimexApiFactory = Mvx.Resolve<IZenvimexAPIFactory>();
            _rootNode = rootNode;
            _filter = filter;
            _showAll = showAll;
            _sortOrder = sortOrder;
        }

        public async override Task<Canvas> FetchAsync()
        {
            var tree_request = _zenvimexApiFactory.CreateTreeRequest(_rootNode, _filter).WithShowAll(_showAll);
            // NONE skips the SortedBy call, so the request carries no explicit sort.
            if (_sortOrder != CategorySortOrder.NONE)
            {
                tree_request.SortedBy(_sortOrder);
            }
            // The first await gets the response and the second parses its body into an XDocument.
            var asset_xdoc = await (await tree_request.GetAsync(LogLevel.Debug)).ReadToXDocumentAsync();
            var canvas = XDocumentToCanvas(asset_xdoc);
            OnFetch(canvas);
            return canvas;
        }
    }
}
