/*
 * Loads a content group's assets from the content discovery service at the URI fixed at
 * construction. Synchronous reports false, marking this source as asynchronous. Each FetchAsync
 * shallow-clones the default group, replaces only its AssetItems with the service result, and
 * raises OnFetch before returning the clone.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Platform;
using Phoenix.Core.Carousels;

namespace Zenvimex.Core.Carousels
{
    public class DiscoDataSource : ContentGroupDataSource
    {
        private readonly IZenvimexContentDiscoveryAPIService _zenvimexDiscoApi;
        private readonly Uri _sourceUri;

        public override bool Synchronous
        {
            get
            {
                return false;
            }
        }

        public DiscoDataSource(CanvasContentGroup defaultContentGroup, Uri sourceUri) : base(defaultContentGroup)
        {
            _zenvimexDiscoApi = Mvx.Resolve<IZenvimexContentDiscoveryAPIService>();
            _sourceUri = sourceUri;
        }

        public override async Task<CanvasContentGroup> FetchAsync()
        {
            var contentGroup = _baseData.ShallowClone();

            contentGroup.AssetItems = await _zenvimexDiscoApi.FetchDiscoveryAssets(_sourceUri);

            OnFetch(contentGroup);
            return contentGroup;
        }
    }
}
