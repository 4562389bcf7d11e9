/*
 * Chainable request for promo catalog data; WithUri is redeclared with new so chained calls keep
 * this interface type.
 */
using System;
using System.Net.Http;
using Newtonsoft.Json;
using Phoenix.Core;

namespace Zenvimex.Core
{
    public interface IPromoCatalogDataRequest : IDataRequest
    {
        new IPromoCatalogDataRequest WithUri(Uri source);
        IPromoCatalogDataRequest WithSyncToken(string syncToken);
    }
}
