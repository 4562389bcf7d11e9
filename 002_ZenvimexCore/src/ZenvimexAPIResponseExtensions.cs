using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using MvvmCross.Platform;
using Newtonsoft.Json.Linq;
using PCLStorage;
using Phoenix.Core;
using Phoenix.Core.Security;
using Zenvimex.API;

namespace Zenvimex.Core
{
    /// <summary>
    /// Reads the headend's answers for ZenvimexAPIService: XML documents, assets, bundles, user
    /// catalog data, the live TV bundle and the client config. A missing or failed answer gives
    /// null (or an empty list), so callers see "nothing" rather than an exception.
    /// </summary>
    public static class ZenvimexAPIResponseExtensions
    {
        public const string SETUP_ZIP_FILE_NAME = "setup.zip";

        #region XML

        /// <summary>The body as an XML document; null for no answer, a failure status or bad XML.</summary>
        public static async Task<XDocument> ReadToXDocumentAsync(this HttpResponseMessage response)
        {
            try
            {
                if (response == null || !response.IsSuccessStatusCode || response.Content == null)
                {
                    return null;
                }
                var body = await response.Content.ReadAsStringAsync();
                return string.IsNullOrWhiteSpace(body) ? null : XDocument.Parse(body);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static async Task<XDocument> ReadToXDocumentAsync(this Task<HttpResponseMessage> response)
        {
            return await (await AwaitResponse(response)).ReadToXDocumentAsync();
        }

        #endregion

        #region Bundles

        /// <summary>
        /// Builds the setup bundle from the configuration answer: a zip bundle is kept as
        /// setup.zip in the cache folder (where a later reprocess finds it) and unpacked; a JSON or
        /// XML answer is read directly. Null when there is no usable answer.
        /// </summary>
        public static async Task<ISetupBundle> ToProcessedSetupBundle(this Task<HttpResponseMessage> response)
        {
            try
            {
                var message = await AwaitResponse(response);
                if (message == null || !message.IsSuccessStatusCode || message.Content == null)
                {
                    return null;
                }

                var bytes = await message.Content.ReadAsByteArrayAsync();
                if (bytes.Length >= 2 && bytes[0] == (byte)'P' && bytes[1] == (byte)'K')
                {
                    var cachePath = Mvx.Resolve<ISpecialFoldersService>().GetOrCreateSpecialFolderPath(SpecialFolderType.Cache);
                    var cacheFolder = await FileSystem.Current.GetFolderFromPathAsync(cachePath);
                    var zipFile = await cacheFolder.CreateFileAsync(SETUP_ZIP_FILE_NAME, CreationCollisionOption.ReplaceExisting);
                    using (var stream = await zipFile.OpenAsync(PCLStorage.FileAccess.ReadAndWrite))
                    {
                        await stream.WriteAsync(bytes, 0, bytes.Length);
                    }
                    return new ZenvimexSetupBundle().Convert(zipFile, typeof(ZenvimexSetupBundle), null, CultureInfo.CurrentUICulture);
                }

                var text = System.Text.Encoding.UTF8.GetString(bytes).Trim().TrimStart('\uFEFF');
                if (text.StartsWith("{", StringComparison.Ordinal))
                {
                    return new ZenvimexSetupBundle().Convert(JObject.Parse(text), typeof(ZenvimexSetupBundle), null, CultureInfo.CurrentUICulture);
                }
                if (text.StartsWith("<", StringComparison.Ordinal))
                {
                    return new ZenvimexSetupBundle().Convert(XDocument.Parse(text).Root, typeof(ZenvimexSetupBundle), null, CultureInfo.CurrentUICulture);
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>The home or kids bundle; an empty one when there is no answer.</summary>
        public static async Task<ZenvimexAPIHomeBundleResponse> ToZenvimexAPIHomeBundleResponse(this HttpResponseMessage response, CancellationToken cancellationToken, bool isKids)
        {
            var document = await response.ReadToXDocumentAsync();
            return new ZenvimexAPIHomeBundleResponse().Convert(document, isKids, cancellationToken);
        }

        public static async Task<ZenvimexLiveTVBundle> ToLiveTVBundle(this Task<HttpResponseMessage> response)
        {
            var document = await response.ReadToXDocumentAsync();
            if (document == null)
            {
                return null;
            }
            return new ZenvimexLiveTVBundle().Convert(document.Root, typeof(ZenvimexLiveTVBundle), null, CultureInfo.CurrentUICulture);
        }

        public static async Task<ZenvimexClientConfig> ToZenvimexClientConfig(this Task<HttpResponseMessage> response)
        {
            var document = await response.ReadToXDocumentAsync();
            if (document == null)
            {
                return null;
            }
            return new ZenvimexClientConfig().Convert(document.Root, typeof(ZenvimexClientConfig), null, CultureInfo.CurrentUICulture);
        }

        /// <summary>The client configuration (a push message to show at start); null when there is no answer.</summary>
        public static async Task<ZenvimexConfig> ToZenvimexConfig(this Task<HttpResponseMessage> response)
        {
            var document = await response.ReadToXDocumentAsync();
            if (document == null)
            {
                return null;
            }
            return new ZenvimexConfig().Convert(document.Root, typeof(ZenvimexConfig), null, CultureInfo.CurrentUICulture);
        }

        #endregion

        #region Assets

        /// <summary>
        /// The asset of a detail answer: its first "assetItem" (with the show's seasons and
        /// episodes as child assets), or the root element itself. Null when there is none; the
        /// error of a failed answer (its errorCode and errorMessage) is then published as an error
        /// of errorSender, when one is given.
        /// </summary>
        public static async Task<AssetBase> ToZenvimexAsset(this Task<HttpResponseMessage> response, object errorSender = null)
        {
            var document = await response.ReadToXDocumentAsync();
            if (document == null || document.Root == null)
            {
                return null;
            }
            var errorCode = (string)document.Root.Attribute("errorCode");
            if (errorSender != null && !string.IsNullOrEmpty(errorCode))
            {
                Mvx.Resolve<MvvmCross.Plugins.Messenger.IMvxMessenger>().Publish(new ErrorMessage(errorSender, ErrorCategoryConstants.WEB_SERVICE_ERROR, errorCode, (string)document.Root.Attribute("errorMessage")));
                return null;
            }
            var element = document.Root.DescendantsAndSelf(AssetBase.ASSET_ELEMENT_NAME).FirstOrDefault() ?? document.Root;
            if (element.Attribute("id") == null && element.Attribute("showId") == null && element.Attribute("eventId") == null)
            {
                return null;
            }
            return new AssetBase().Convert(element, typeof(AssetBase), null, CultureInfo.CurrentUICulture);
        }

        /// <summary>Every "assetItem" of the answer, in document order.</summary>
        public static async Task<List<AssetBase>> ToContentGroupAssetItems(this Task<HttpResponseMessage> response)
        {
            var document = await response.ReadToXDocumentAsync();
            if (document == null)
            {
                return new List<AssetBase>();
            }
            return document.Descendants(AssetBase.ASSET_ELEMENT_NAME)
                .Select(x => new AssetBase().Convert(x, typeof(AssetBase), null, CultureInfo.CurrentUICulture))
                .ToList();
        }

        /// <summary>Every catalog "item" of a user catalog answer.</summary>
        public static async Task<List<UserCatalogAsset>> ToZenvimexUserCatalogAssetList(this Task<HttpResponseMessage> response)
        {
            var document = await response.ReadToXDocumentAsync();
            if (document == null)
            {
                return new List<UserCatalogAsset>();
            }
            return document.Descendants("item")
                .Select(x => new UserCatalogAsset().Convert(x, typeof(UserCatalogAsset), null, CultureInfo.CurrentUICulture))
                .ToList();
        }

        public static async Task<UserCatalogDataResponse> ToUserCatalogDataResponse(this Task<HttpResponseMessage> response)
        {
            var message = await AwaitResponse(response);
            return new UserCatalogDataResponse().Convert(message, typeof(UserCatalogDataResponse), null, CultureInfo.CurrentUICulture);
        }

        public static async Task<TreeResponse> ToZenvimexAPITreeResponse(this Task<HttpResponseMessage> response, CancellationToken cancellationToken)
        {
            var document = await response.ReadToXDocumentAsync();
            if (document == null || cancellationToken.IsCancellationRequested)
            {
                return null;
            }
            return new TreeResponse().Convert(document.Root, typeof(TreeResponse), null, CultureInfo.CurrentUICulture);
        }

        #endregion

        #region Promotions

        /// <summary>
        /// The promo carousel document for a "promo" source URI (sent with the device id and login
        /// token). Null when cancelled or when there is no answer.
        /// </summary>
        public static async Task<XDocument> FetchPromoBundleXDocumentAsync(this IZenvimexAPIService apiService, Uri source, CancellationToken cancellationToken)
        {
            if (source == null || cancellationToken.IsCancellationRequested)
            {
                return null;
            }

            var request = new PromoCatalogDataRequest(
                Mvx.Resolve<IHttpClientFactory>(),
                Mvx.Resolve<IEndPoint>(),
                Mvx.Resolve<IPlatformProperties>(),
                Mvx.Resolve<IApplicationProperties>(),
                Mvx.Resolve<IApplicationSettings>(),
                Mvx.Resolve<IMD5Hasher>()).WithUri(source);

            var document = await request.GetAsync(LogLevel.Info).ReadToXDocumentAsync();
            return cancellationToken.IsCancellationRequested ? null : document;
        }

        #endregion

        static async Task<HttpResponseMessage> AwaitResponse(Task<HttpResponseMessage> response)
        {
            if (response == null)
            {
                return null;
            }
            try
            {
                return await response;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
