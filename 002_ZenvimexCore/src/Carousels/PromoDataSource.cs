/*
 * Builds a carousel content group of promo items. FetchAsync clones the base group and, when the
 * support_promo_tiles behaviour is on, fetches an XML bundle from the source URI through the API
 * service. It converts each promoItem element into an asset and sets the result as the group's
 * items, then passes the group to OnFetch and returns it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Phoenix.Core;
using Phoenix.Core.Carousels;
using Polly;
using System.Collections.Generic;
using System.Xml.Linq;
using PCLStorage;
using System.Text;
using MvvmCross.Core;
using MvvmCross.Platform;
using Newtonsoft.Json;

namespace Zenvimex.Core.Carousels
{
    public class PromoDataSource : ContentGroupDataSource
    {
        private readonly Uri _sourceUri;
        private readonly IZenvimexAPIService _zenvimexAPIService;

        /// <summary>
        /// Read once in the constructor; when false, FetchAsync makes no network request and
        /// returns the base clone with its items untouched.
        /// </summary>
        private readonly bool _supported;

        public override bool Synchronous { get { return false; } }

        public PromoDataSource(CanvasContentGroup defaultContentGroup, Uri sourceUri) : base(defaultContentGroup)
        {
            _zenvimexAPIService = Mvx.Resolve<IZenvimexAPIService>();
            _sourceUri = sourceUri;

            // check if we want to be causing extra network requests
            _supported = Mvx.Resolve<IPhxBehaviours>().BoolBehaviourForKey("support_promo_tiles", null);
        }

        public async override Task<CanvasContentGroup> FetchAsync()
        {
            // Items are assigned to this clone below, not to _baseData itself.
            CanvasContentGroup contentGroup = _baseData.ShallowClone();

            if (_supported)
            {
                var doc = await _zenvimexAPIService.FetchPromoBundleXDocumentAsync(_sourceUri, _cancellationToken);

                List<AssetBase> assets = new List<AssetBase>();

                // An exception while reading or converting, including a null document or root,
                // leaves assets as the empty list, because ToList assigns only after every element
                // converts.
                try
                {
                    assets = doc
                        .Root.Descendants("promoItem")
                        .Select(x => (AssetBase)new PromoItem().Convert(x, typeof(PromoItem), null, null))
                        .ToList();
                }
                catch (Exception)
                {
                }

                contentGroup.AssetItems = assets;
            }

            OnFetch(contentGroup);

            return contentGroup;
        }
    }
}
