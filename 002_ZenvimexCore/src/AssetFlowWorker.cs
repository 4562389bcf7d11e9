/*
 * Provides a base for flow workers that act on one asset. It keeps the API service and
 * authentication session passed in, and stores the target asset through the fluent WithAsset call.
 * Subclasses use its helpers to decide whether an asset is free, to get the channel manager from
 * the setup bundle, and to decide whether a parental PIN challenge applies. WithAsset has to be
 * called before subclass code reads Asset.
 */
using System.Threading.Tasks;
using Zenvimex.API;
using Zenvimex.API.Authentication;
using Phoenix.Core;
using Phoenix.Core.Authentication;

namespace Zenvimex.Core
{
    public abstract class AssetFlowWorker : BaseFlowWorker, IAssetFlowWorker
    {
        protected readonly IZenvimexAPIService _apiService;
        protected readonly IZenvimexAuthenticationSession _authSession;

        protected IAsset Asset { get; set; }

        public AssetFlowWorker(IZenvimexAPIService apiService, IZenvimexAuthenticationSession authSession) : base()
        {
            this._apiService = apiService;
            this._authSession = authSession;
        }

        /// <summary>
        /// Specify the asset to perform the flow on
        /// </summary>
        /// <param name="asset">Asset to perform flow on</param>
        public IAssetFlowWorker WithAsset(IAsset asset)
        {
            this.Asset = asset;
            return this;
        }

        /// <summary>
        /// Live events are free when no channel is found for them or when their channel is free.
        /// Other assets are free when their state is ANONYMOUS, or when it is LOGIN and the session
        /// is authenticated. For example, a LOGIN asset with a signed-out session is not free.
        /// </summary>
        protected async Task<bool> IsAssetFree(AssetBase asset)
        {
            bool free = false;
            if (asset.isLiveEvent)
            {
                var channel = (await this.GetChannelManagerAsync()).GetChannelForAsset(asset);
                if (channel == null)
                    free = true;
                else
                    free = channel.IsFree;

                return free;
            }
            free = ((asset.FreeAssetState == AssetFreeState.ANONYMOUS) || (this._authSession.IsAuthenticated && asset.FreeAssetState == AssetFreeState.LOGIN)) ? true : false;
            return await Task.FromResult(free);
        }

        protected async Task<IChannelManager> GetChannelManagerAsync()
        {
            // Fetches the setup bundle on every call and returns its channel manager.
            var setupbundle = await _apiService.FetchSetupBundleAsync() as IZenvimexSetupBundle;
            return setupbundle.ChannelManager;
        }

        /// <summary>
        /// A challenge applies only when parental control is set and the session is authenticated,
        /// and then only when the rating is strictly above the parental level; an equal rating
        /// needs no PIN.
        /// </summary>
        protected virtual bool IsPinChallengeRequired(ClassificationCategory rating, ClassificationCategory parentalLevel)
        {
            bool isRequired = false;
            if (this._authSession.IsParentalControlSet && this._authSession.IsAuthenticated)
            {
                isRequired = (rating > parentalLevel);
            }
            return isRequired;
        }
    }
}
