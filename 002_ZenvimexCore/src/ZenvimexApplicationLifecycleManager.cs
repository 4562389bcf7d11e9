/*
 * Reacts to application-wide events: connection changes, error messages from the messenger, and
 * the suspend, resume and forced-exit steps of the app lifecycle. Connection changes are
 * republished as ConnectionMessage and switch the app into offline or online mode. Error messages
 * are handled one at a time under an async lock and routed by category to handlers that record
 * analytics and show prompts through the flow factory. On resume, an authenticated session waits
 * briefly for a pending deep link and follows it before the base resume runs.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using Phoenix.Core;
using Zenvimex.API.Authentication;
using MvvmCross.Platform.Core;
using Akavache;

namespace Zenvimex.Core
{
    public class ZenvimexApplicationLifecycleManager : PhxApplicationLifecycleManager
    {
        protected const string APP_OFFLINE_TAG = "AppOfflineTag";
        /// <summary>
        /// In milliseconds, as passed to Task.Delay while waiting for a deep link on resume.
        /// </summary>
        protected const int MAX_DEEPLINK_WAIT_TIME = 300;

        /// <summary>
        /// Keeps the subscription token alive; MvvmCross messenger subscriptions are weakly held by
        /// default and end once the token is collected.
        /// </summary>
        protected MvxSubscriptionToken ApplicationMessagesToken { get; set; }

        protected readonly IMvxMessenger _messengerService;
        protected readonly IFlowFactory _flowFactory;
        protected readonly IAppCopySetter _copySetter;
        protected readonly IPlatformProperties _platformProperties;
        protected readonly IPhxDeeplinkService _deeplinkService;

        /// <summary>
        /// Serialises error handling, so only one handler, and therefore one error prompt, runs at
        /// a time.
        /// </summary>
        protected readonly AsyncLock _messageLock;

        public ZenvimexApplicationLifecycleManager(IMvxMessenger messengerService,
                                                 IFlowFactory flowFactory,
                                                 IAppCopySetter copySetter,
                                                 IPlatformProperties platformProperties)
        {
            _messengerService = messengerService;
            _flowFactory = flowFactory;
            _copySetter = copySetter;
            _platformProperties = platformProperties;

            // subscribe to connection property change events
            _platformProperties.onConnectionChanged += (object sender, OnConnectionTypeChangedEventArgs e) =>
            {
                _messengerService.Publish(new ConnectionMessage(this, e.OldConnectionType, e.NewConnectionType));

                if (e.NewConnectionType == ConnectionType.Down)
                {
                    EnterOfflineMode();
                }
                else if (e.OldConnectionType == ConnectionType.Down && e.NewConnectionType != ConnectionType.Down)
                {
                    EnterOnlineMode();
                }
            };

            _deeplinkService = Mvx.Resolve<IPhxDeeplinkService>();
            
            // subscribe for application level messages
            if (ApplicationMessagesToken == null)
            {
                ApplicationMessagesToken = _messengerService.Subscribe<ErrorMessage>(HandleApplicationMessage);
            }

            // setup an asynchronous lock for error message handling
            _messageLock = new AsyncLock();
        }

        /// <summary>
        /// The offline flow runs on a background task, so the connection handler returns at once
        /// without waiting for the flow result. WithAutoRecover(true) is passed to the worker.
        /// </summary>
        protected virtual void EnterOfflineMode()
        {
            // run this as background task to forget the flow result but is important if we're synchronising 
            PhxTask.RunOnBackground(async () =>
            {
                await _flowFactory.ResolveFlowWorker<IOfflineFlowWorker>()
                                  .WithAutoRecover(true)
                                  .ExecuteAsync();
            });
        }

        /// <summary>
        /// Empty here; a subclass can override it to react when the connection returns.
        /// </summary>
        protected virtual void EnterOnlineMode()
        {
        }

        /// <summary>
        /// Each handler awaits its prompt inside the lock, so a later message waits until the
        /// previous handler's task completes. APP_ERROR_PARTIAL and any unknown category go to
        /// OnApplicationErrorMessageAsync, APP_ERROR_OFFLINE only records analytics, and
        /// ERROR_NETWORK shows copy chosen by category.
        /// </summary>
        private void HandleApplicationMessage(ErrorMessage message)
        {
            // mulithreading guard using a queue to gate concurrent requests by order of arrival
            PhxTask.RunOnBackground(async () =>
            {
                using (await _messageLock.LockAsync())
                {
                    // Received a categoric error
                    switch (message.Category)
                    {
                        case ErrorCategoryConstants.APP_ERROR_PARTIAL:
                            await OnApplicationErrorMessageAsync(message);
                            break;
                        case ErrorCategoryConstants.APP_ERROR_OFFLINE:
                            await OnApplicationOfflineMessageAsync(message);
                            break;
                        case ErrorCategoryConstants.ERROR_NETWORK:
                            await OnCategoricErrorMessageAsync(message);
                            break;
                        default:
                            await OnApplicationErrorMessageAsync(message);
                            break;
                    }
                }
            });
        }

        /// <summary>
        /// Everything here is keyed on Category. The analytics code comes from ErrorReporting. The
        /// title and message copy are registered and refreshed before GetCopy reads them for the
        /// prompt. WithCreator passes the message's Sender to the prompt.
        /// </summary>
        public virtual async Task OnCategoricErrorMessageAsync(ErrorMessage message)
        {
            // account for this on anlytics
            this.AnalyticsEventBuilderWithId("Error").WithErrorCode(ErrorReporting.ToReportingErrorCode(message.Category), message.Context).Publish();

            // listen out for app setup copy changes
            _copySetter.RegisterErrorCopy(ZenvimexAppCopy.ERROR_TITLE(message.Category));
            _copySetter.RegisterErrorCopy(ZenvimexAppCopy.ERROR_MESSAGE(message.Category));

            await _copySetter.RefreshCopyAsync();

            // pop an error dialog with the window context
            // this is in keeping with not disturbing the flow
            // after a choice is presented
            await _flowFactory.ResolveFlowWorker<IPromptFlowWorker>()
                                              .WithOptionList(PromptOption.OkList())
                                              .WithEntrySoundEffect(PhxSoundEffect.PromptPositive)
                                              .WithTitle(_copySetter.GetCopy(ZenvimexAppCopy.ERROR_TITLE(message.Category)))
                                              .WithMessage(_copySetter.GetCopy(ZenvimexAppCopy.ERROR_MESSAGE(message.Category)))
                                              .WithCreator(message.Sender)
                                              .ExecuteAsync();
        }

        /// <summary>
        /// Keys on ErrorCode instead of Category, and builds the prompt with ToErrorPromptAsync
        /// from that code and the raw ErrorMsg. It then adds the entry sound, an OK option and the
        /// sender before running the prompt.
        /// </summary>
        public virtual async Task OnApplicationErrorMessageAsync(ErrorMessage message)
        {
            this.AnalyticsEventBuilderWithId("Error").WithErrorCode(message.ErrorCode, message.Context).Publish();

            // listen out for app setup copy changes
            _copySetter.RegisterErrorCopy(ZenvimexAppCopy.ERROR_TITLE(message.ErrorCode));
            _copySetter.RegisterErrorCopy(ZenvimexAppCopy.ERROR_MESSAGE(message.ErrorCode));              
            
            // pop an error dialog with the window context
            // this is in keeping with not disturbing the flow
            // after a choice is presented
            var prompt = await _flowFactory.ResolveFlowWorker<IPromptFlowWorker>().
                                                  ToErrorPromptAsync(message.ErrorCode, message.ErrorMsg);

            // set attributes for Prompts which differ to regular text prompts
            prompt.WithEntrySoundEffect(PhxSoundEffect.PromptPositive);
            prompt.WithOptionList(PromptOption.OkList());
            prompt.WithCreator(message.Sender);

            // execute and forget flow result
            await prompt.ExecuteAsync();          
        }

        /// <summary>
        /// Records analytics only; no prompt is shown for this category.
        /// </summary>
        public virtual async Task OnApplicationOfflineMessageAsync(ErrorMessage message)
        {
            this.AnalyticsEventBuilderWithId("OfflinePrompt").Publish();
        }

        public override async Task OnStartAsync()
        {
            await base.OnStartAsync();
        }

        /// <summary>
        /// The analytics event is published before the base suspend work runs.
        /// </summary>
        public override async Task OnSleepAsync()
        {
            this.AnalyticsEventBuilderWithId("Suspend").Publish();
            await base.OnSleepAsync();
        }

        /// <summary>
        /// Runs only for an authenticated session, and waits until the deep-link task completes or
        /// MAX_DEEPLINK_WAIT_TIME passes, whichever comes first. It navigates only if that task ran
        /// to completion; a faulted, cancelled or still pending task is skipped, such as one that
        /// would need 400 ms.
        /// </summary>
        private async Task OnWillResumeAsync() 
        {
            var auth = Mvx.Resolve<IZenvimexAuthenticationSession>();
            var deeplinkService = Mvx.Resolve<IPhxDeeplinkService>();

            if (auth.IsAuthenticated)
            {
                var t = Task.WhenAny(deeplinkService.HasDeeplinkAwaitableTask.Task, Task.Delay(MAX_DEEPLINK_WAIT_TIME));
                await t;

                if (deeplinkService.HasDeeplinkAwaitableTask.Task.Status == TaskStatus.RanToCompletion)
                {
                    await _deeplinkService.TryToNavigateToDeepLink();
                }
            }
        }

        /// <summary>
        /// Deep-link handling finishes before base.OnResumeAsync runs.
        /// </summary>
        public override async Task OnResumeAsync()
        {
            this.AnalyticsEventBuilderWithId("Resume").Publish();
            await OnWillResumeAsync();
            await base.OnResumeAsync();
        }

        /// <summary>
        /// Posted to the main thread. The Akavache BlobCache shutdown is awaited, so pending cache
        /// writes finish before the native exit with code -1.
        /// </summary>
        public override void ForceExitApp()
        {
            Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
            {
                await BlobCache.Shutdown();
                Mvx.Resolve<INativeApplicationLifecycle>().Exit(-1);
            }
            );
        }
    }
}
