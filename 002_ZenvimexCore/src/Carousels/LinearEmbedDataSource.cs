/*
 * Chains EmbedDataSource and LinearDataSource. FetchAsync takes the sign-in-filtered items from an
 * embedded EmbedDataSource over the same group, refreshes linear items with current EPG events,
 * and raises OnFetch on this source, not the embedded one.
 */
using System;
using System.Threading.Tasks;
using Phoenix.Core;
using Phoenix.Core.Authentication;
using Phoenix.Core.Carousels;

namespace Zenvimex.Core.Carousels
{
    public class LinearEmbedDataSource : LinearDataSource
    {
        private readonly EmbedDataSource _embeddedDataSource;

        public LinearEmbedDataSource(CanvasContentGroup contentGroup) : base(contentGroup)
        {
            _embeddedDataSource = new EmbedDataSource(contentGroup);
        }

        public override bool Synchronous
        {
            get { return false; }
        }

        public override async Task<CanvasContentGroup> FetchAsync()
        {
            var cached = _embeddedDataSource.Fetch();
            var modified = await ModifyAsync(cached);
            OnFetch(modified);

            return modified;
        }
    }
}
