using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Phoenix.Core;
using Zenvimex.API;
using Zenvimex.Core;

namespace Zenvimex.Core
{
    /// <summary>
    /// The app's access to the headend (implemented by ZenvimexAPIService): the setup, home and
    /// kids bundles, assets and shows, the user catalogs (watchlist, continue watching), the live
    /// TV bundle, the menu, feedback and prompt actions.
    /// </summary>
    public partial interface IZenvimexAPIService : IAPIService
    {
        #region Setup

        /// <summary>The cached setup bundle, or a fallback one; never fetches.</summary>
        Task<ISetupBundle> GetSetupBundleAsync();

        /// <summary>Fetches the setup bundle unless a real one is cached.</summary>
        Task<ISetupBundle> FetchSetupBundleAsync();

        /// <summary>Rebuilds the cached setup bundle.</summary>
        Task<ISetupBundle> ReprocessSetupBundleAsync();

        Task<string> FetchCacheVersionAsync();

        Task<ZenvimexClientConfig> FetchClientConfig();

        Task<ObservableCollection<MenuItem>> FetchMenuItems(MenuLocation menuLocation);

        #endregion

        #region Bundles

        Task<PageBundle> FetchHomeBundleAsync(CancellationToken cancellationToken, Func<IDataRequest, IDataRequest> requestModifier = null);

        Task<XDocument> FetchHomeBundleXDocumentAsync(CancellationToken token);

        Task<XDocument> FetchKidsBundleXDocumentAsync(CancellationToken token);

        Task<PageBundle> FetchKidsCollection(CancellationToken cancellationToken);

        Task<ZenvimexLiveTVBundle> FetchLiveTVBundle(string filter = null, string postcode = null, string regioncode = null);

        #endregion

        #region Assets

        /// <summary>
        /// The asset, or null; the server's error for an asset it has not is published as an error
        /// of errorSender, when one is given.
        /// </summary>
        Task<AssetBase> FetchDetailedAssetAsync(AssetBase asset, object errorSender = null);

        Task<AssetBase> FetchAsset(string assetId, ContentSource source, object errorSender = null);

        Task<AssetBase> FetchAssetWithEventID(string assetId, string eventId, ContentSource source, bool assetIsLive = false, object errorSender = null);

        /// <summary>A show with its seasons and their episodes as child assets.</summary>
        Task<AssetBase> FetchShowAsset(string showId, ContentSource source, object errorSender = null);

        #endregion

        #region User catalogs

        Task<List<AssetBase>> FetchUserCatalogCarouselEmbeddedAssets(Uri source, int limit, string syncToken);

        Task<List<UserCatalogAsset>> FetchShowAssetsInUserCatalog(string showId, UserCatalog userCatalog);

        Task<List<UserCatalogAsset>> FetchUserCatalogAssetCollection(UserCatalog userCatalog, int limit);

        Task<UserCatalogDataResponse> SaveAssetToUserCatalog(UserCatalogAsset asset);

        Task<UserCatalogDataResponse> RemoveAssetFromUserCatalog(UserCatalogAsset asset);

        Task<UserCatalogDataResponse> FetchUserCatalogSyncTokens();

        Task<TreeResponse> FetchUserCatalogCategoryTreeResponse(Uri customAction, string syncToken, CancellationToken cancellationToken);

        Task<XDocument> FetchUserCatalogCategoryXDocumentAsync(Uri customAction, string syncToken, CancellationToken cancellationToken);

        #endregion

        #region Feedback

        Task<bool> SendFeedbackAsync(string email, string message, string loginToken);

        Task<bool> SendPromptActionAsync(string prompt, string action);

        #endregion
    }
}
