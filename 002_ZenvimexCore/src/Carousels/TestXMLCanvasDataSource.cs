/*
 * Fetches a canvas XML document over HTTP from the URL given at construction and converts it with
 * the inherited XDocumentToCanvas. The request uses an IHttpClientFactory resolved from the Mvx
 * container and is logged at LogLevel.All.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using MvvmCross.Platform;
using Zenvimex.API;
using Phoenix.Core;
using Phoenix.Core.Carousels;

namespace Zenvimex.Core.Carousels
{
    public class TestXMLCanvasDataSource : XMLCanvasDataSource
    {
        private string _url;

        public TestXMLCanvasDataSource(string url)
        {
            _url = url;
        }

        public async override Task<Canvas> FetchAsync()
        {
            // Fetches canvas
            var request = new BaseDataRequest(Mvx.Resolve<IHttpClientFactory>())
                             .WithUrl(_url);

            var response = await request.GetAsync(LogLevel.All);

            var document = await response.ReadToXDocumentAsync();

            var watch = new Stopwatch();
            watch.Start();
            var result = XDocumentToCanvas(document);
            watch.Stop();

            return result;
        }
    }
}
