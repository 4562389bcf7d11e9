/*
 * Base for platform download back ends. Subclasses supply the queue, pause, purge and licence
 * mechanics through the abstract members. The shared code fetches per-item download configuration
 * and DRM licences through the API factory resolved from Mvx. GetDownloadConfigAsync copies the
 * stream URL, bitrate and session tracking settings onto the item unless ProcessErrorAsync finds
 * an error code. In that case, for recently created items, HandlePlayerError closes the player
 * deck and then shows a prompt, logs out, forces an upgrade or publishes an error message.
 * ActivateDownload fetches the licence and hands it to ImplActivateDownload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Phoenix.Core;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using Zenvimex.Core.Interfaces;
using Zenvimex.API.Authentication;

namespace Zenvimex.Core
{    
    public abstract class BaseDownloadImplementation : IDownloadImplementation
    {
        /// <summary>
        /// Window, in seconds after an item's CreatedAt, during which a config error is shown to
        /// the user; errors that arrive later are only recorded on the item.
        /// </summary>
        protected const int MAX_TIME_IN_SECONDS_TO_SHOW_ERROR = 5;

        public BaseDownloadImplementation()
        {
        }

        public abstract void Start();
        public abstract void Resume();
        public abstract void Pause();
        public abstract void Stop();

        public abstract Task<bool> Pause(IDownloadItem item);
        public abstract void Purge(IDownloadItem item);
        public abstract void Purge(Services.DownloadItemContentInfo contentInfo);
        public abstract Task<bool> Start(IDownloadItem item);
        public abstract string DownloadDirectoryPath(string filename = "");
        public abstract void SetLicense(string licenceParams);



        /// <summary>
        /// Subclass hooks: ImplActivateDownload receives the licence string read by
        /// ActivateDownload, which is empty when the response has no drmLicence attribute.
        /// </summary>
        public abstract Task<bool> ImplQueueDownload(IDownloadItem item);
        public abstract Task<bool> ImplActivateDownload(IDownloadItem item, string licence);


        /// <summary>
        /// Returns true when configuration was applied to the item and false when an error code was
        /// found; on the error path the code is also stored on the item as DownloadErrorCode.
        /// </summary>
        protected async Task<bool> GetDownloadConfigAsync(IDownloadItem item)
        {

            var request = Mvx.Resolve<IZenvimexAPIFactory>().CreateDownloadConfigRequest(item.Id);

            var response = await request.GetAsync(Phoenix.Core.LogLevel.Warning)
                .ToPlaybackConfigResponse();

            if (!await ProcessErrorAsync(response, item as Services.DownloadItem))
            {
                // Only the first value the Streams dictionary yields is used. If there is none,
                // URL and bitrate keep their previous values, but the session fields below are
                // still set and true is returned.
                var stream = response.PlayerConfig.Streams.Values.FirstOrDefault();

                if (null != stream)
                {
                    item.DownloadUrl = stream.StreamUrl;
                    item.DownloadBitrate = stream.DownloadCappedBitrate;
                }

                item.TrackDownloadSession = response.PlayerConfig.TrackSession;
                item.DownloadSessionId = response.PlayerConfig.SessionId;
                item.DownloadTrackTiming = response.PlayerConfig.ProgressTiming;
                return true;
            }
            return await Task.FromResult(false);
        }

        /// <summary>
        /// Returns true when the response carries a non-empty error code, and a null response
        /// counts as no error. The error is shown only for items created less than
        /// MAX_TIME_IN_SECONDS_TO_SHOW_ERROR seconds ago. An item created 3 s ago gives 3 &lt; 5,
        /// so the error is handled; one created 7 s ago only gets DownloadErrorCode recorded.
        /// </summary>
        private async Task<bool> ProcessErrorAsync(PlaybackConfigResponse playerResponse, Services.DownloadItem item)
        {
            // RSS HACK
            if (!string.IsNullOrEmpty(Mvx.Resolve<IPlatformProperties>().RssStatus))
            {
                // A non-empty RssStatus replaces whatever the API returned with a response
                // carrying JV0001, so the config is treated as failed regardless of the real
                // result.
                playerResponse = new PlaybackConfigResponse("JV0001");
            }

            bool wasError = false;
            if (null != playerResponse && !string.IsNullOrEmpty(playerResponse.ErrorCode))
            {
                wasError = true;

                item.DownloadErrorCode = playerResponse.ErrorCode;

                var now = DateTime.UtcNow;
                if (now.Subtract(item.CreatedAt.ToUniversalTime()).TotalSeconds < MAX_TIME_IN_SECONDS_TO_SHOW_ERROR)
                {
                    await HandlePlayerError(playerResponse, item);
                }
            }
            return wasError;
        }

        /// <summary>
        /// Closes the player_deck navigation before any branch runs, then acts on the error code.
        /// The prompt worker is resolved up front but only shown for JV0001 and PS490. AS4024 and
        /// unrecognised codes publish an ErrorMessage tagged player:code:message.
        /// </summary>
        protected async Task HandlePlayerError(PlaybackConfigResponse response, Services.DownloadItem item)
        {
            //Hide the player
            await Mvx.Resolve<IPhxNavigationService>().NavigateCloseAsync("player_deck");

            // Actions
            IFlowFactory flowFactory = Mvx.Resolve<IFlowFactory>();
            IPromptFlowWorker dialog = flowFactory.ResolveFlowWorker<IPromptFlowWorker>();

            switch (response.ErrorCode)
            {
                case "JV0001":
                    {
                        {
                            Mvx.Resolve<IAppCopySetter>().RegisterErrorCopy(response.ErrorCode);
                            Mvx.Resolve<IAppCopySetter>().RegisterErrorCopy(ZenvimexAppCopy.ERROR_TITLE(response.ErrorCode));

                            // Both copy ids are registered before ApplyAsync so the callback
                            // receives them. Where a lookup failed (IdFailure), the raw error
                            // message or code is shown in place of the copy text.
                            await Mvx.Resolve<IAppCopySetter>().ApplyAsync((copy) =>
                                {
                                    foreach (var copyItem in copy)
                                    {
                                        if (copyItem.Id == response.ErrorCode)
                                        {
                                            dialog.WithMessage(copyItem.IdFailure ? new PhxFormattedText(response.ErrorMessage) : copyItem);
                                        }
                                        else if (copyItem.Id == ZenvimexAppCopy.ERROR_TITLE(response.ErrorCode))
                                        {
                                            dialog.WithTitle(copyItem.IdFailure ? new PhxFormattedText(response.ErrorCode) : copyItem);
                                        }
                                    }
                                });

                            dialog.WithOptionList(PromptOption.OkList());
                            await dialog.ExecuteAsync();
                        }
                        break;
                    }
                case "AS4024":
                    {
                        await Mvx.Resolve<IZenvimexAuthenticationSession>().Logout();

                        //Log Error
                        Mvx.Resolve<IMvxMessenger>().Publish(new ErrorMessage(this,
                            ErrorCategoryConstants.FE006, response.ErrorCode, response.ErrorMessage,
                            "player:" + response.ErrorCode + ":" + response.ErrorMessage));
                        break;
                    }
                case "AS4999":
                    {
                        // The upgrade URL and version from the response reach ForceUpdateViewModel
                        // through its bundle.
                        var bundle = new Dictionary<string, string>();
                        bundle["upgradeUrl"] = response.UpgradeUrl;
                        bundle["upgradeVersion"] = response.UpgradeVersion;

                        Mvx.Resolve<MvvmCross.Core.Views.IMvxViewDispatcher>().ShowViewModel(
                            new MvvmCross.Core.ViewModels.MvxViewModelRequest(typeof(ForceUpdateViewModel),
                                                                              new MvvmCross.Core.ViewModels.MvxBundle(bundle),
                                                                              null));
                        break;
                    }
                case "PS490":
                    {
                        Mvx.Resolve<IAppCopySetter>().RegisterErrorCopy(response.ErrorCode);
                        Mvx.Resolve<IAppCopySetter>().RegisterErrorCopy(ZenvimexAppCopy.ERROR_TITLE(response.ErrorCode));

                        await Mvx.Resolve<IAppCopySetter>().ApplyAsync((copy) =>
                            {
                                foreach (var copyItem in copy)
                                {
                                    if (copyItem.Id == response.ErrorCode)
                                    {
                                        // The nicknames of the concurrent devices fill the copy
                                        // parameters of the message, whether the registered copy
                                        // or the raw error message is used.
                                        dialog.WithMessage(copyItem.IdFailure ?
                                                             new PhxFormattedText(response.ErrorMessage).WithCopyParams(response.ConcurrentDevicesNickNames.ToArray()) :
                                                             copyItem.WithCopyParams(response.ConcurrentDevicesNickNames.ToArray()));
                                    }
                                    else if (copyItem.Id == ZenvimexAppCopy.ERROR_TITLE(response.ErrorCode))
                                    {
                                        dialog.WithTitle(copyItem.IdFailure ? new PhxFormattedText(response.ErrorCode) : copyItem);
                                    }
                                }
                            });

                        dialog.WithOptionList(PromptOption.OkList());
                        await dialog.ExecuteAsync();
                        break;
                    }
                default:
                    {
                        Mvx.Resolve<IMvxMessenger>().Publish(new ErrorMessage(this,
                            ErrorCategoryConstants.FE006, response.ErrorCode, response.ErrorMessage,
                            "player:" + response.ErrorCode + ":" + response.ErrorMessage));
                        break;
                    }
            }
        }

        /// <summary>
        /// Fetches the activation XML and reads the drmLicence attribute of its playback element,
        /// using an empty string if it is absent, then passes it to ImplActivateDownload. Any
        /// exception from the request, the parsing or the subclass yields false.
        /// </summary>
        public async Task<bool> ActivateDownload(IDownloadItem item)
        {
            var success = false;
            try
            {
                var request = Mvx.Resolve<IZenvimexAPIFactory>().CreateDownloadActivateRequest(item.Id);
                var response = await request.GetAsync(Phoenix.Core.LogLevel.Warning)
                    .ReadToXDocumentAsync();

                var licence = response.Element("playback")
                                .Attribute("drmLicence").ValueOrDefault("");


                success = await ImplActivateDownload(item, licence);

            }
            catch (Exception)
            {

                success = false;
            }

            return success;

        }

        /// <summary>
        /// Does nothing by default; subclasses may override it to inspect their download directory.
        /// </summary>
        public virtual async Task PrintDownloadDirectoryContents()
        {
            await Task.FromResult(true);
        }



        
    }
}
