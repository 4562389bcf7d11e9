/*
 * Declares the calls that build the headend's request objects. Each method only returns a request
 * for the caller to run, and some take typed results from earlier requests, such as a setup bundle
 * or an asset.
 */
using System.Collections.Generic;
using Phoenix.Core;

namespace Zenvimex.Core
{
    /// <summary>
    /// Builds the headend's requests (implemented by ZenvimexHeadendService): bundles, live TV and
    /// EPG, assets, playback and downloads, user catalogs, the category tree, feedback and prompt
    /// actions.
    /// </summary>
    public partial interface IZenvimexAPIFactory : IAppHeadendService
    {
        IDataRequest CreateSetupBundleRequest();
        IDataRequest CreateConfigurationRequest();
        IDataRequest CreateConfigRequest();
        /// <summary>
        /// Needs a setup bundle, so the setup bundle request is built and run before this one.
        /// </summary>
        IDataRequest CreateClientConfigRequest(IZenvimexSetupBundle setupBundle);
        IDataRequest CreateCacheVersionRequest();

        IDataRequest CreateDataBundleRequest();
        IDataRequest CreateKidsDataBundleRequest(IEnumerable<string> filterChannels);
        IDataRequest CreateLiveBundleRequest(string filter = null, string postcode = null, string regioncode = null);
        /// <summary>
        /// channelCodes is a params array, so callers may list channels inline or pass none at all.
        /// </summary>
        IDataRequest CreateEPGRequest(int hours, params string[] channelCodes);
        Zenvimex.Core.API.ITreeRequest CreateTreeRequest(string rootNode, string filter);

        IDetailedAssetRequest CreateDetailedAssetRequest(AssetBase asset);
        IPlaybackRequest CreatePlaybackRequest(string assetId, PlayerBehaviour playerBehaviour);
        IDataRequest CreateDownloadConfigRequest(string assetId);
        IDataRequest CreateDownloadActivateRequest(string assetId);

        IUserCatalogDataRequest CreateUserCatalogDataRequest();

        IDataRequest CreateFeedbackRequest(string email, string message, string loginToken);
        IDataRequest CreatePromptActionRequest(string prompt, string action);
    }
}
