/*
 * Runs the entitlement check for the asset given through WithAsset as a chain of steps: channel
 * lookup, asset authentication, restrictions, entitlement tiers, channel entitlement and PIN. Each
 * step's sub-receipt is appended to one top-level receipt. A step runs only while that receipt is
 * still successful and its EntitlementType flag is not in the bypass. Free assets skip the tier
 * and channel-entitlement steps. Failing steps record their reason in ResultCode, while a failed
 * restriction check does not fail the receipt but forces a PIN challenge. The fluent setters
 * configure deferred authentication, required tiers, dry UI runs and bypass flags before
 * ExecuteAsync runs.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Zenvimex.API.Authentication;
using Phoenix.Core;
using Phoenix.Core.Authentication;

namespace Zenvimex.Core
{
    public class EntitlementFlowWorker : AssetFlowWorker, IEntitlementFlowWorker
    {
        /// <summary>
        /// ExecuteAsync resets this to Success, and any step that fails overwrites it with its own
        /// reason.
        /// </summary>
        public EntitlementResultCode ResultCode { get; private set; }

        /// <summary>
        /// These are the names given to the receipts built by ExecuteAsync and by each verification
        /// step.
        /// </summary>
        public const string VERIFY_ENTITLEMENT_FLOW_NAME = "VERIFY_ENTITLEMENT_FLOW";
        public const string VERIFY_ASSET_AUTH_FLOW_NAME = "VERIFY_ASSET_AUTH_FLOW";
        public const string VERIFY_CHANNEL_ENTITLEMENT_FLOW_NAME = "VERIFY_CHANNEL_ENTITLEMENT_FLOW";
        public const string VERIFY_PIN_FLOW_NAME = "VERIFY_PIN_FLOW";
        public const string VERIFY_PIN_SET_FLOW_NAME = "VERIFY_PIN_SET_FLOW";
        public const string VERIFY_RESTRICTION_FLOW_NAME = "VERIFY_RESTRICTION_FLOW";

        private readonly IFlowFactory _flowFactory;
        /// <summary>
        /// When true, a signed-out user on a non-free asset is not shown the auth flow; the step
        /// only records AuthenticationRequired.
        /// </summary>
        private bool _shouldFailAndDeferAuthIfAuthRequired;
        /// <summary>
        /// Holds the tiers handed to the tier flow worker; the list is empty until
        /// RequireEntitlementsTiers is given a non-null array.
        /// </summary>
        private System.Collections.Generic.List<int> _entitlementTiersRequired;
        /// <summary>
        /// In a dry run, the authentication, PIN setup and PIN entry flows are never launched. The
        /// PIN steps report failure instead of prompting, so a caller can learn what a real run
        /// would ask for.
        /// </summary>
        private bool _dryUIRun;
        /// <summary>
        /// Each flag set here skips the matching step in ExecuteAsync.
        /// </summary>
        EntitlementType _entitlementBypass;

        public EntitlementFlowWorker(IZenvimexAPIService apiService, IZenvimexAuthenticationSession authSession, IFlowFactory flowFactory) : base(apiService, authSession)
        {
            _flowFactory = flowFactory;
            _entitlementTiersRequired = new System.Collections.Generic.List<int>();
            _dryUIRun = false;
        }

        public IEntitlementFlowWorker ShouldFailAndDeferAuthIfAuthRequired(bool shouldFailAndDefer)
        {
            _shouldFailAndDeferAuthIfAuthRequired = shouldFailAndDefer;
            return this;
        }

        /// <summary>
        /// A null array keeps the tiers set earlier, while any other array replaces them.
        /// </summary>
        public IEntitlementFlowWorker RequireEntitlementsTiers(params int[] requiredTiers)
        {
            if (requiredTiers != null)
            {
                _entitlementTiersRequired = requiredTiers.ToList();
            }
            return this;
        }

        public IEntitlementFlowWorker DryUIRun()
        {
            this._dryUIRun = true;
            return this;
        }

        /// <summary>
        /// This is set when a PIN prompt was shown or, in a dry run, would have been needed;
        /// ExecuteAsync clears it at the start.
        /// </summary>
        protected bool _wasPinAuthorisationRequired = false;
        public bool WasPinAuthorisationRequired
        {
            get { return this._wasPinAuthorisationRequired; }
            protected set { this._wasPinAuthorisationRequired = value; }
        }

        public override async Task<IFlowReceipt> ExecuteAsync()
        {
            var receipt = new FlowReceipt(VERIFY_ENTITLEMENT_FLOW_NAME);
            this.WasPinAuthorisationRequired = false;
            this.ResultCode = EntitlementResultCode.Success;
            var asset = this.Asset as AssetBase;

            // channel check  
            var channelManager = await this.GetChannelManagerAsync();
            // A missing channel fails the receipt up front, so every later step, each gated on
            // receipt.Success, is skipped.
            if (channelManager.GetChannelForAsset(asset) == null)
            {
                receipt.Success = false;
                receipt.ErrorCode = "ChannelNotFound";
                this.ResultCode = EntitlementResultCode.EntitlementFailure;
            }

            if (receipt.Success && !_entitlementBypass.HasFlag(EntitlementType.Authentication))
            {
                // asset auth check (if applicable)
                IFlowReceipt assetAuthReceipt = await this.VerifyAssetAuthAsync();
                receipt.Success = assetAuthReceipt.Success;
                receipt.AppendReceipt(assetAuthReceipt);
            }

            bool forcePinCheck = false;
            // Restrictions are checked only for authenticated sessions.
            if (this._authSession.IsAuthenticated && receipt.Success && !_entitlementBypass.HasFlag(EntitlementType.Restrictions))
            {
                // check restrictions
                var restrictionsReceipt = await this.VerifyRestrictionsAsync();
                receipt.AppendReceipt(restrictionsReceipt);
                // A restriction failure does not fail the receipt; it only forces the PIN step, so
                // the restriction can be passed by entering the PIN.
                forcePinCheck = !restrictionsReceipt.Success;
            }

            // This is computed even when earlier steps failed, and it gates both the tier and
            // channel-entitlement steps.
            bool anonymous = await this.IsAssetFree(asset);
            if (!anonymous && receipt.Success && !_entitlementBypass.HasFlag(EntitlementType.EntitlementTiers))
            {
                // check entitlement tiers
                var entitlementCodesReceipt = await this.VerifyEntitlementTiersIfRequired();
                receipt.Success = entitlementCodesReceipt.Success;
                receipt.AppendReceipt(entitlementCodesReceipt);
            }

            if (!anonymous && receipt.Success && !_entitlementBypass.HasFlag(EntitlementType.Entitlements))
            {
                // check entitlement
                var channelReceipt = await this.VerifyChannelEntitlementAsync();
                receipt.Success = channelReceipt.Success;
                receipt.AppendReceipt(channelReceipt);
            }

            if (receipt.Success && !_entitlementBypass.HasFlag(EntitlementType.Pin))
            {
                // verify pin (will be forced if restriction check failed)
                var pinReceipt = await this.VerifyPinAsync(forcePinCheck);
                receipt.Success = pinReceipt.Success;
                receipt.AppendReceipt(pinReceipt);
            }

            return await Task.FromResult(receipt);
        }

        /// <summary>
        /// Acts only when the asset is not free and the session is signed out. The auth flow is
        /// launched unless deferral or a dry run is on. ResultCode becomes AuthenticationRequired
        /// unless that flow succeeds, and when it is skipped the receipt's success is left
        /// unchanged.
        /// </summary>
        protected async Task<IFlowReceipt> VerifyAssetAuthAsync()
        {
            var receipt = new FlowReceipt(VERIFY_ASSET_AUTH_FLOW_NAME);
            var asset = this.Asset as AssetBase;

            if (!await this.IsAssetFree(asset) && !this._authSession.IsAuthenticated)
            {
                bool authSuccessful = false;
                if (!this._shouldFailAndDeferAuthIfAuthRequired && !_dryUIRun)
                {
                    // initiate auth
                    var authReceipt = await _flowFactory.ResolveFlowWorker<IAuthFlowWorker>().ExecuteAsync();

                    receipt.Success = authReceipt.Success;
                    receipt.AppendReceipt(authReceipt);

                    authSuccessful = authReceipt.Success;
                }

                if (!authSuccessful)
                {
                    this.ResultCode = EntitlementResultCode.AuthenticationRequired;
                }
            }
            return await Task.FromResult(receipt);
        }

        /// <summary>
        /// The asset is not entitled when no channel is found, and entitled when the channel is
        /// free. A signed-out session is not entitled; otherwise the session must be entitled to
        /// the channel or, failing that, to the asset's alternate entitlement.
        /// </summary>
        protected async Task<IFlowReceipt> VerifyChannelEntitlementAsync()
        {
            var receipt = new FlowReceipt(VERIFY_CHANNEL_ENTITLEMENT_FLOW_NAME);
            bool IsEntitled = false;
            var asset = this.Asset as AssetBase;
            var channel = (await this.GetChannelManagerAsync()).GetChannelForAsset(asset);
            if (channel == null)
            {
                IsEntitled = false;
            }
            if (channel != null)
            {
                if (channel.IsFree)
                {
                    IsEntitled = true;
                }
                else if (!this._authSession.IsAuthenticated)
                {
                    IsEntitled = false;
                }
                else
                {
                    IsEntitled = this._authSession.IsEntitledTo(channel);

                    if (!IsEntitled)
                        IsEntitled = this._authSession.IsEntitledTo(asset.AlternateEntitlement);
                }
            }

            receipt.Success = IsEntitled;
            if (!IsEntitled)
            {
                receipt.ErrorCode = @"EntitlementFailure";
                this.ResultCode = EntitlementResultCode.EntitlementFailure;
            }

            return await Task.FromResult(receipt);
        }

        /// <summary>
        /// First runs the PIN-set step, and only if that succeeds considers a challenge. A
        /// challenge happens when the rating is above the parental level or forcePinCheck is set.
        /// For example, an asset rated at or below the level still prompts after a restriction
        /// failure. Any failure here, including one from the PIN-set step, sets ResultCode to
        /// PinRequired.
        /// </summary>
        protected async Task<IFlowReceipt> VerifyPinAsync(bool forcePinCheck)
        {
            var receipt = new FlowReceipt(VERIFY_PIN_FLOW_NAME);
            var asset = this.Asset as AssetBase;

            // verify pin set if required
            var pinSetReceipt = await this.VerifyPinSetIfRequired();
            receipt.AppendReceipt(pinSetReceipt);
            receipt.Success = pinSetReceipt.Success;

            if (receipt.Success && ((this.IsPinChallengeRequired(asset.Rating, this._authSession.ParentalLevel)) | forcePinCheck))
            {
                this.IsPinChallengeRequired(asset.Rating, this._authSession.ParentalLevel);
                // authorise pin
                if (this._dryUIRun)
                {
                    // A dry run marks the challenge as failed instead of prompting, yet still
                    // records that a PIN was required.
                    receipt.Success = false;
                }
                else
                {
                    var pinAuthReceipt = await this._flowFactory.ResolveFlowWorker<IPinFlowWorker>().WithOperation(PinFlowOperation.Validate).ExecuteAsync();
                    receipt.AppendReceipt(pinAuthReceipt);
                    receipt.Success = pinAuthReceipt.Success;
                }

                this.WasPinAuthorisationRequired = true;
            }

            if (!receipt.Success)
            {
                this.ResultCode = EntitlementResultCode.PinRequired;
            }

            return await Task.FromResult(receipt);
        }

        protected async Task<IFlowReceipt> VerifyPinSetIfRequired()
        {
            var receipt = new FlowReceipt(VERIFY_PIN_SET_FLOW_NAME);
            var asset = this.Asset as AssetBase;

            // PIN setup is needed only for ratings of Code15 or higher, when no parental control
            // is set yet and a current device exists.
            if (asset.Rating >= ClassificationCategory.Code15 && !this._authSession.IsParentalControlSet
                && this._authSession.CurrentDevice() != null)
            {
                if (this._dryUIRun)
                {
                    // In a dry run this step fails and records that PIN authorisation is required,
                    // so the PIN step after it is skipped.
                    receipt.Success = false;
                    this.WasPinAuthorisationRequired = true;
                }
                else
                {
                    var setupPinReceipt = await this._flowFactory.ResolveFlowWorker<IParentalFlow>().WithOperation(ParentalOperation.SetupPin).ExecuteAsync();
                    receipt.AppendReceipt(setupPinReceipt);
                    receipt.Success = setupPinReceipt.Success;
                }
            }

            return await Task.FromResult(receipt);
        }


        /// <summary>
        /// Applies the channel, classification and age filters in that order, stopping at the first
        /// one that fails.
        /// </summary>
        protected virtual async Task<IFlowReceipt> VerifyRestrictionsAsync()
        {
            var receipt = new FlowReceipt(VERIFY_RESTRICTION_FLOW_NAME);

            // verify channel restrictions
            var channelCheck = await this.VerifyChannelFilterAsync();

            // verify classification restrictions            
            if (channelCheck)
            {
                channelCheck = await this.VerifyClassificationFilterAsync();
            }

            // verify age preferences
            if (channelCheck)
            {
                channelCheck = await this.VerifyAgePreferenceFilterAsync();
            }

            receipt.Success = channelCheck;

            return await Task.FromResult(receipt);
        }

        /// <summary>
        /// Passes when channel restrictions are off or when no channel is found for the asset.
        /// </summary>
        protected async Task<bool> VerifyChannelFilterAsync()
        {
            var ret = true;
            if (this._authSession.ChannelRestrictionsEnabled)
            {
                var asset = this.Asset as AssetBase;
                var channel = (await this.GetChannelManagerAsync()).GetChannelForAsset(asset);
                if (channel != null)
                    ret = !this._authSession.IsChannelRestricted(channel);
            }
            return await Task.FromResult(ret);
        }

        protected async Task<bool> VerifyClassificationFilterAsync()
        {
            // Passes when the rating is not above the parental level, which is the same boundary
            // that decides a PIN challenge.
            return await Task.FromResult(((this.Asset as AssetBase).Rating <= this._authSession.ParentalLevel));
        }

        protected async Task<bool> VerifyAgePreferenceFilterAsync()
        {
            return await Task.FromResult((this.Asset as AssetBase).VerifyAgePreferenceForAsset(this._authSession));
        }

        /// <summary>
        /// Hands the configured tiers to a separate tier flow worker and returns its receipt
        /// unchanged, setting RequiredEntitlementTiersNotFound when it fails.
        /// </summary>
        protected async Task<IFlowReceipt> VerifyEntitlementTiersIfRequired()
        {
            var etf = this._flowFactory.ResolveFlowWorker<IEntitlementTierFlowWorker>();
            etf.RequireEntitlementsTiers(this._entitlementTiersRequired.ToArray());
            var receipt = await etf.ExecuteAsync();
            if (!receipt.Success)
                this.ResultCode = EntitlementResultCode.RequiredEntitlementTiersNotFound;
            return receipt;
        }

        /// <summary>
        /// Returns true only when every required tier appears among the available ones, stopping at
        /// the first missing tier; an empty required list gives true.
        /// </summary>
        protected async Task<bool> VerifyEntitlementTiers(System.Collections.Generic.List<int> requiredEntitlementTiers, System.Collections.Generic.List<int> availableEntitlementTiers)
        {
            var ret = true;
            foreach (var tier in requiredEntitlementTiers)
            {
                if (!availableEntitlementTiers.Contains(tier))
                {
                    ret = false;
                    break;
                }
            }
            return await Task.FromResult(ret);
        }

        /// <summary>
        /// Replaces any flags set earlier rather than adding to them.
        /// </summary>
        public IEntitlementFlowWorker WithEntitlementBypass(EntitlementType entitlementBypass)
        {
            this._entitlementBypass = entitlementBypass;
            return this;
        }
    }
}
