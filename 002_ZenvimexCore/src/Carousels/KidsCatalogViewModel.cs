/*
 * Builds a catalog from an XML bundle. KidsCatalogViewModel pairs the kids breadcrumb with
 * KidsXMLDataSource, which downloads the bundle through IZenvimexAPIService, converts it to a
 * Canvas and raises OnFetch before returning it.
 */
using System;
using System.Threading.Tasks;
using Phoenix.Core;
using Phoenix.Core.Carousels;

namespace Zenvimex.Core.Carousels
{
    public class KidsCatalogViewModel : BaseCatalogViewModel
    {
        public KidsCatalogViewModel()
            : base(ZenvimexAppCopy.KIDS_BREADCRUMB, new KidsXMLDataSource())
        {
    
        }
    }

    public class KidsXMLDataSource : XMLCanvasDataSource
    {
        private readonly IZenvimexAPIService _zenvimexAPIService;

        public KidsXMLDataSource()
        {
            _zenvimexAPIService = MvvmCross.Platform.Mvx.Resolve<IZenvimexAPIService>();
        }

        public override async Task<Canvas> FetchAsync()
        {
            // Uses the data source's cancellation token; a failure in this call propagates out of
            // FetchAsync before OnFetch is raised.
            var document = await _zenvimexAPIService.FetchKidsBundleXDocumentAsync(_cancellationToken);

            Canvas rootCanvas = XDocumentToCanvas(document);

            OnFetch(rootCanvas);

            return rootCanvas;
        }
    }
}
