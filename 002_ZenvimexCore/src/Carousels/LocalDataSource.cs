/*
 * Builds a recently-watched row from the local continue-watching service's items. The row is
 * padded with the group's own items up to Limit, then refreshed by ModifyAsync with current EPG
 * events.
 */
using System.Linq;
using System.Threading.Tasks;
using Phoenix.Core;
using Phoenix.Core.Carousels;

namespace Zenvimex.Core.Carousels
{
    public class LocalDataSource : LinearDataSource
    {
        private readonly ILocalContinueWatchingService _localContinueWatchingService;
        private readonly bool _linearSource;

        public LocalDataSource(CanvasContentGroup contentGroup) : base(contentGroup)
        {
            _localContinueWatchingService = MvvmCross.Platform.Mvx.Resolve<ILocalContinueWatchingService>();
            // Only the CHANNEL and OUTSIDE_BROADCAST render modes ask the service for linear
            // items.
            _linearSource = contentGroup.RenderMode == PhxCatalogRenderMode.CHANNEL ||
                            contentGroup.RenderMode == PhxCatalogRenderMode.OUTSIDE_BROADCAST;
        }

        public override bool Synchronous
        {
            get { return false; }
        }

        public override async Task<CanvasContentGroup> FetchAsync()
        {
            var result = (await _localContinueWatchingService.GetRecentlyWatchedItemsAsync(_linearSource, _baseData.Limit)).ToList();
            int i = 0;
            var items = _baseData.AssetItems;
            // Padding skips base items whose ChannelId is already present, and a service result
            // already at Limit gets no padding. For example, with Limit 4, the service returns
            // channels A and B, and base items A, C and D give A, B, C, D.
            while(result.Count < _baseData.Limit && items.Count() > i)
            {
                var asset = items.ElementAt(i);
                if(result.FirstOrDefault((x) => x.ChannelId == asset.ChannelId) == null)
                    result.Add(asset);
                i ++;
            }

           var cached = _baseData.ShallowClone();
           cached.AssetItems = result;
            var modified = await ModifyAsync(cached);
            OnFetch(modified);

            return modified;
        }
    }
}
