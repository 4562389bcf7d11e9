/*
 * Canvas source that loads an XML document for its Uri through the user catalog service. It
 * converts the document to a Canvas, reports it through OnFetch and returns it.
 */
using System;
using System.Threading.Tasks;
using System.Xml.Linq;
using MvvmCross.Platform;

namespace Zenvimex.Core.Carousels
{
    public class UserCatalogCanvasDataSource : XMLCanvasDataSource
    {
        private readonly IUserCatalogService _userCatalogService;
        private readonly Uri _sourceUri;

        public UserCatalogCanvasDataSource(Uri sourceUri)
        {
            _userCatalogService = Mvx.Resolve<IUserCatalogService>();
            _sourceUri = sourceUri;
        }

        public async override Task<Canvas> FetchAsync()
        {
            // Passes the source's cancellation token so the fetch can be cancelled.
            XDocument document = await _userCatalogService.FetchUserCatalogXDocumentAsync(_sourceUri, _cancellationToken);
            var canvas = XDocumentToCanvas(document);
            OnFetch(canvas);
            return canvas;
        }
    }
}
