/*
 * Turns HTTP responses from the content discovery service into app objects. The body is read as
 * JSON and parsed. It becomes either a list of assets or an auto-suggest result. Both methods
 * catch every exception and return an empty result, so callers never see a parse or conversion
 * failure, only an empty outcome.
 */
using Akavache;
using Newtonsoft.Json.Linq;
using Phoenix.Core;
using Polly;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Zenvimex.Core
{

    public static class ZenvimexContentDiscoveryAssetExtensions
    {

        /// <summary>
        /// A response may hold its hits under "groups", each with its own "hits", or directly under
        /// "hits". Groups take priority when both are present. If there are neither, or any step
        /// throws, the result is an empty list. One bad hit therefore discards every asset already
        /// collected.
        /// </summary>
        public static async Task<List<AssetBase>> ToAssetList(this HttpResponseMessage response, ContentSource contentSource, AssetFreeState assetState)
        {
            try
            {
                List<AssetBase> foundAssets = new List<AssetBase>();
                Newtonsoft.Json.Linq.JObject results = JObject.Parse(await response.Content.ReadAsStringAsync());
                JToken preDecorateResult = null;
                // Every asset from this response gets the same query id, or "" when the field is
                // absent.
                string queryId = results["queryId"] != null ? results["queryId"].Value<string>() : "";

                if (results["groups"] != null && results["groups"].Count() > 0)
                {
                    preDecorateResult = results["groups"];
                    if (preDecorateResult != null && preDecorateResult.Count() > 0)
                    {
                        foreach (var group in preDecorateResult)
                        {
                            // Without a "hitCount" token this becomes 0. resultsCount is the
                            // number of hits in this group, e.g. 3 hits give 3.
                            var hitCount = group["hitCount"] != null ? group["hitCount"] : 0;
                            var resultsCount = group["hits"] != null ? group["hits"].Count() : 0;
                            foreach (JObject hit in group["hits"])
                            {
                                // JObject.Add throws if a property already exists, so a hit that
                                // already carries one of these names makes the whole call return
                                // an empty list.
                                hit.Add("contentProvider", contentSource.ToString());
                                hit.Add("isFreeAsset", assetState.ToString());
                                hit.Add("hitCount", hitCount);
                                hit.Add("resultsCount", resultsCount);
                                AssetBase newAsset = new AssetBase().Convert(hit, typeof(AssetBase), null, CultureInfo.CurrentUICulture) as AssetBase;
                                newAsset.SearchQueryID = queryId;
                                foundAssets.Add(newAsset);
                            }
                        }
                    }
                }
                else if (results["hits"] != null && results["hits"].Count() > 0)
                {
                    preDecorateResult = results["hits"];
                    if (preDecorateResult != null && preDecorateResult.Count() > 0)
                    {
                        foreach (JObject hit in preDecorateResult)
                        {
                            // Flat hits only get the provider and free-state fields, not hitCount
                            // or resultsCount.
                            hit.Add("contentProvider", contentSource.ToString());
                            hit.Add("isFreeAsset", assetState.ToString());
                            AssetBase newAsset = new AssetBase().Convert(hit, typeof(AssetBase), null, CultureInfo.CurrentUICulture) as AssetBase;
                            newAsset.SearchQueryID = queryId;
                            foundAssets.Add(newAsset);
                        }
                    }
                }
                else
                {
                    return foundAssets;
                }
                return foundAssets;
            }
            catch (Exception ex)
            {
                return new List<AssetBase>();
            }
        }

        /// <summary>
        /// Each entry under "terms" becomes a SearchTerm that carries the original query and a
        /// 1-based position. A missing "terms" array, or a term without value, score or field,
        /// makes the loop throw. The method then returns an empty result with no terms set.
        /// </summary>
        public static async Task<IAutoSuggestResult> ToAutoSuggestResult(this HttpResponseMessage response, string queryTerm)
        {
            try
            {
                List<ISearchTerm> suggestions = new List<ISearchTerm>();
                JObject results = JObject.Parse(await response.Content.ReadAsStringAsync());
                JToken preDecorateResult = results["terms"];
                var foundStack = 1;
                foreach (JToken term in preDecorateResult)
                {
                    string id = "";
                    try
                    {
                        // An id lookup that fails for a missing or empty hits array is swallowed,
                        // so the term keeps the id "".
                        id = term["hits"][0]["id"].Value<string>();
                    }
                    catch (Exception ex)
                    {
                    }
                    suggestions.Add(new SearchTerm(queryTerm, term["value"].Value<string>(), term["score"].Value<double>(), term["field"].Value<string>(), id, foundStack));
                    foundStack++;
                }
                return new ZenvimexAutoSuggestResult() { AutoSuggestTerms = suggestions };
            }
            catch (Exception ex)
            {
                return new ZenvimexAutoSuggestResult();
            }
        }
    }
}
