/*
 * Shows the user the outcome of a failed playback config request. A caller supplies the response
 * through WithPlaybackConfigResponse, and optionally an asset through WithAsset, then calls
 * ExecuteAsync. ExecuteAsync returns a successful "PLAYERERRORFLOW" receipt however the error was
 * handled. HandlePlayerError first publishes an analytics event and then switches on the error
 * code. Four codes get dedicated handling: a copy-driven prompt, an application error flow
 * followed by logout, a force-update screen, or a prompt that lists concurrent device nicknames.
 * Every other code is published as a generic ErrorMessage through the messenger.
 */
using System.Threading.Tasks;
using Phoenix.Core;
using Zenvimex.API.Authentication;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Plugins.Messenger;

namespace Zenvimex.Core
{
    /// <summary>
    /// @class PlayerErrorFlow
    /// </summary>
    public class PlayerErrorFlow : BaseFlowWorker, IPlayerErrorFlow 
    {
        /// <summary>
        /// Initializes a new instance of PlayerErrorFlow
        /// </summary>
        public PlayerErrorFlow(IFlowFactory flowFactory)
        {
            _flowFactory = flowFactory;
        }

        readonly IFlowFactory _flowFactory;

        PlaybackConfigResponse _configResponse;

        IAsset _asset;

        /// <summary>
		/// Executes the operation.
        /// </summary>
        public override async Task<IFlowReceipt> ExecuteAsync()
        {
			// The response must have been set beforehand, because HandlePlayerError reads
			// response.ErrorCode straight away.
			await HandlePlayerError(_configResponse);
            return new FlowReceipt("PLAYERERRORFLOW", true);
        }

        public IPlayerErrorFlow WithPlaybackConfigResponse(PlaybackConfigResponse response)
        {
            _configResponse = response;
            return this;
        }

        public IAssetFlowWorker WithAsset(IAsset asset)
        {
            // The asset is used only to tag the analytics event. If it is never set, the event
            // carries null.
            _asset = asset;
            return this;
        }

        public async Task HandlePlayerError(PlaybackConfigResponse response)
        {
            bool handledError = false;

            // The prompt worker is resolved for every code, although only the "JV0001" and "PS490"
            // branches use it.
            IPromptFlowWorker dialog = _flowFactory.ResolveFlowWorker<IPromptFlowWorker>();

            IAppCopySetter copySetter = Mvx.Resolve<IAppCopySetter>();

            // The event is published before any branching, so every error, including unhandled
            // codes, is recorded.
            this.AnalyticsEventBuilderWithId("PlayerError")
                .WithAsset(_asset)
                .WithErrorCode(response.ErrorCode, response.ErrorMessage)
                .Publish();

            switch (response.ErrorCode)
            {
                case "JV0001":
                    {
                        // Two copy keys are requested: the body is keyed by the error code itself
                        // and the title by ERROR_TITLE of that code.
                        copySetter.RegisterErrorCopy(response.ErrorCode);
                        copySetter.RegisterErrorCopy(ZenvimexAppCopy.ERROR_TITLE(response.ErrorCode));
                        await copySetter.ApplyAsync(copy =>
                        {
                            foreach (IFormattedText text in copy)
                            {
                                if (text.Id == response.ErrorCode)
                                {
                                    // When the body copy lookup fails (IdFailure), the server's
                                    // own message is shown instead. A failed title lookup falls
                                    // back to the raw error code.
                                    dialog.WithMessage(text.IdFailure ? new PhxFormattedText(response.ErrorMessage) : text);
                                }
                                else if (text.Id == ZenvimexAppCopy.ERROR_TITLE(response.ErrorCode))
                                {
                                    dialog.WithTitle(text.IdFailure ? new PhxFormattedText(response.ErrorCode) : text);
                                }
                            }
                        });
                        dialog.WithOptionList(PromptOption.OkList());
                        dialog.WithCreator(this);
                        // The prompt flow is awaited, so HandlePlayerError finishes only after
                        // that flow's task completes.
                        await dialog.ExecuteAsync();
                        handledError = true;
                    }
                    break;

                case "AS4024":      // Token Expired or invalid
                    {
                        IZenvimexAuthenticationSession authSession = Mvx.Resolve<IZenvimexAuthenticationSession>();

                        IApplicationErrorFlowWorker appErrorFlowWorker = Mvx.Resolve<IApplicationErrorFlowWorker>();

                        // The last argument joins the parts as "player:" + code + ":" + message.
                        // For example, code "E1" with message "Bad" gives "player:E1:Bad".
                        IFlowWorker w = appErrorFlowWorker.WithApplicationError(new ErrorMessage(this,
                            ErrorCategoryConstants.WEB_SERVICE_ERROR,
                            response.ErrorCode,
                            response.ErrorMessage,
                            "player:" + response.ErrorCode + ":" + response.ErrorMessage));

                        await w.ExecuteAsync();
                        handledError = true;

                        // token expired, haven't matched wit VVD spec. 
                        await authSession.Logout();

                        break;
                    }
				case "AS4999":    // force update
                    {
						IMvxViewDispatcher viewDispatcher =  Mvx.Resolve<IMvxViewDispatcher>();
						Dictionary<string, string> paramBundle = new Dictionary<string, string>();
						paramBundle["upgradeUrl"] = response.UpgradeUrl;
						paramBundle["upgradeVersion"] = response.UpgradeVersion;
						// The upgrade URL and version reach ForceUpdateViewModel as string entries
						// in an MvxBundle. The dispatcher call is not awaited.
						viewDispatcher.ShowViewModel(new MvxViewModelRequest(typeof(ForceUpdateViewModel), new MvxBundle(paramBundle), null));

                        handledError = true;
						break;
                    }
                case "PS490": //Concurrent Devices
                    {
                        copySetter.RegisterErrorCopy(response.ErrorCode);
                        copySetter.RegisterErrorCopy(ZenvimexAppCopy.ERROR_TITLE(response.ErrorCode));
                        await copySetter.ApplyAsync(copy =>
                        {
                            foreach (IFormattedText text in copy)
                            {
                                if (text.Id == response.ErrorCode)
                                {
                                    // The device nicknames are passed as copy parameters in list
                                    // order. ConcurrentDevicesNickNames must not be null here,
                                    // because calling ToArray on null throws.
                                    dialog.WithMessage(
                                        (text.IdFailure ? new PhxFormattedText(response.ErrorMessage) : text)
                                            .WithCopyParams(
                                                response.ConcurrentDevicesNickNames.ToArray()
                                            )
                                    );

                                }
                                else if (text.Id == ZenvimexAppCopy.ERROR_TITLE(response.ErrorCode))
                                {
                                    dialog.WithTitle(text.IdFailure ? new PhxFormattedText(response.ErrorCode) : text);
                                }
                            }
                        });
                        dialog.WithOptionList(PromptOption.OkList());
                        dialog.WithCreator(this);
                        await dialog.ExecuteAsync();
                        handledError = true;
                        break;
                    }
            }

            // if not specific error play then handle it genericlly
            if (!handledError)
            {
                // Generic errors carry the WEB_SERVICE_ERROR category and the same
                // "player:code:message" detail string used in the "AS4024" branch.
                Mvx.Resolve<IMvxMessenger>().Publish(new ErrorMessage(this,
                    ErrorCategoryConstants.WEB_SERVICE_ERROR,
                    response.ErrorCode,
                    response.ErrorMessage,
                    "player:" + response.ErrorCode + ":" + response.ErrorMessage));
            }
        }

    }
}
