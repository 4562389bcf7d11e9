/*
 * Fetches the home bundle XML through an API service resolved from the Mvx container and turns it
 * into a Canvas.
 */
using System;
using Phoenix.Core.Carousels;
using MvvmCross.Platform;
using System.Threading.Tasks;
using System.Net.Http;

namespace Zenvimex.Core.Carousels
{
	public class HomeXMLDataSource : XMLCanvasDataSource
	{
		private readonly IZenvimexAPIService _zenvimexAPIService;

		public HomeXMLDataSource()
		{
			_zenvimexAPIService = Mvx.Resolve<IZenvimexAPIService>();
		}

		public async override Task<Canvas> FetchAsync()
		{
			var xdoc = await _zenvimexAPIService.FetchHomeBundleXDocumentAsync(_cancellationToken);
			var canvas = XDocumentToCanvas(xdoc);
			// OnFetch receives the converted canvas before it is returned to the caller.
			OnFetch(canvas);
			return canvas;
		}
	}
}
