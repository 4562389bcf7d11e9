using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Phoenix.Core;

namespace Zenvimex.Core
{
    public static partial class UserCatalogSyncTokenExtensions
    {
        /// <summary>
        /// The sync tokens of a getSyncTokens response: one <see cref="UserCatalog"/> for every
        /// &lt;token catalogName="..." siteId="..." token="..."/&gt; element in the body, in
        /// document order. A response without tokens gives an empty list; a body that is not XML
        /// throws.
        /// </summary>
        public static async Task<List<UserCatalog>> ToUserCatalogSyncTokens(this HttpResponseMessage response)
        {
            var document = await response.ReadToXDocumentAsync().ConfigureAwait(false);
            return document
                .Descendants("token")
                .Select(x => new UserCatalog().Convert(x, typeof(UserCatalog), null, null))
                .ToList();
        }
    }
}
