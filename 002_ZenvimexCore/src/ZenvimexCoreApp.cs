/*
 * Configures the MvvmCross IoC container when the app starts. Initialize calls a fixed sequence of
 * virtual steps after the base setup, and each step registers services, flow workers or navigation
 * routes, so a subclass can replace or extend one step by overriding it. The kind of registration
 * decides lifetime: RegisterType yields a new object per resolve, ConstructAndRegisterSingleton
 * builds the object at once, and the lazy and factory forms build it on first resolve. Flow keys
 * registered in FillFlowFactory are the same strings that InitializeFlowNavigation names in its
 * navigable flow configs.
 */
using System;
using System.Threading.Tasks;

using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using MvvmCross.Core.ViewModels;

using MvvmCross.Plugins.Messenger;

using MvvmCross.Platform.Core;
using MvvmCross.Platform.Converters;
using MvvmCross.Platform.IoC;

using Newtonsoft.Json;

using Phoenix.Core;

using OBSAFEN;
using OBSAFEN.Core;
using Zenvimex.API;
using Zenvimex.API.Authentication;

using Polly;

namespace Zenvimex.Core
{
	public class ZenvimexCoreApp : BaseApp
    {
        public const string SECRET_USERNAME_ID = "savedusername";
        public const string SECRET_PASSWORD_ID = "savedpassword";
        public const string SECRET_PASSWORD_ID_v2 = "savedpassword_v2";
        public const string SECRET_PASSWORD_DOMAIN = "au.com.zenvimex";

        /// <summary>
        /// Order matters where a step resolves at once. Exception hooks go in before the other
        /// steps run, and a step that calls Mvx.Resolve immediately, such as
        /// InitializeFlowNavigation resolving IPhxNavigationService, needs that service registered
        /// by then. Factory-registered singletons defer their own resolves until first use, so
        /// their dependencies need only exist by that point.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            InitializeAppLocation();

            InitializeExceptionHandling();

            InitializeFlows();

            InitializeCoreServices();

            InitializeProductServices();

            InitialiseContentDiscovery();

            InitializeCopyAndFormats();

            InitializeNavigation();

            InitializeApplicationLifecycle();

            InitializePlayback();

            InitializeAnalytics();

            InitializeDiagnostics();

            InitializeAppStart();
        }

        /// <summary>
        /// Empty here; as the last step it runs after every other registration.
        /// </summary>
        protected virtual void InitializeAppStart()
        {

        }

        protected virtual void InitialiseContentDiscovery()
        {
            // The image endpoint is built on first resolve with a fixed host and root path.
            Mvx.RegisterSingleton<IContentDiscoveryImageEndpoint>(() => { 
                ZenvimexContentDiscoveryImageEndpoint endpoint = new ZenvimexContentDiscoveryImageEndpoint();
                endpoint.Host = "images1.resources.media.example";
                endpoint.Path = "/";
                return endpoint;
            });
            Mvx.LazyConstructAndRegisterSingleton<IZenvimexContentDiscoveryAPIService, ZenvimexContentDiscoveryAPIService>();
            // Resolve constructs the API service immediately and registers that same instance as
            // the data service, so both interfaces share one object.
            Mvx.RegisterSingleton<IZenvimexContentDiscoveryDataService>(Mvx.Resolve<IZenvimexContentDiscoveryAPIService>());
        }

        protected virtual void InitializePlayback()
        {
            Mvx.LazyConstructAndRegisterSingleton<IPlaybackSessionService, PlaybackSessionService>();
            // The session service is one shared object, while each consumer type is registered per
            // resolve, so every resolve gets a new consumer.
            Mvx.RegisterType<IOzTamSesssionConsumer, OzTamSessionConsumer>();
            Mvx.RegisterType<IDeviceManagementSessionController, DeviceManagementSessionConsumer>();
            Mvx.RegisterType<IPlayerAnalyticsSessionConsumer, PlayerAnalyticsSessionConsumer>();
            Mvx.RegisterType<IContinueWatchingConsumer, ContinueWatchingConsumer>();
            Mvx.RegisterType<IDiscoConsumer, DiscoConsumer>();

            MELVOTRA.LoggingEnabled = false;
            Mvx.LazyConstructAndRegisterSingleton<IXSUPlayerFactory, CorePlayerFactory>();
            Mvx.LazyConstructAndRegisterSingleton<IXSUActivator, CoreMELVOTRAActivator>();
            Mvx.LazyConstructAndRegisterSingleton<IXSUTrace, CoreMELVOTRATrace>();
            Mvx.RegisterType<IXSUAdStreamPositionConverter, MELVOTRAAdStreamPositionConverter>();
        }

        protected virtual void InitializeAnalytics()
        {
            Mvx.RegisterType<IAnalyticsMessageBuilder, ZenvimexAnalyticsMessageBuilder>();
            Mvx.LazyConstructAndRegisterSingleton<IPhxEventAnalytics, PhxEventAnalytics>();
        }

        protected virtual void InitializeDiagnostics()
        {
            Mvx.LazyConstructAndRegisterSingleton<IPhxProfiler, ZenvimexProfiler>();
        }

        /// <summary>
        /// Overridable factory. Its four dependencies are resolved only when the singleton factory
        /// in InitializeApplicationLifecycle first runs, so they need only be registered by the
        /// time the manager is first resolved.
        /// </summary>
        protected virtual IApplicationLifecycleManager CreateApplicationLifecycleManager()
        {
            return new ZenvimexApplicationLifecycleManager(
                                Mvx.Resolve<IMvxMessenger>(),
                                Mvx.Resolve<IFlowFactory>(),
                                Mvx.Resolve<IAppCopySetter>(),
                                Mvx.Resolve<IPlatformProperties>()
            );
        }

        protected virtual void InitializeApplicationLifecycle()
        {
            // The timer service is built right away and then resolved so its period can be set to
            // five minutes.
            Mvx.ConstructAndRegisterSingleton<IPeriodicTimerService, PhxPeriodicTimerService>();
            var timerService = Mvx.Resolve<IPeriodicTimerService>();

            timerService.SetPeriods(PeriodFlags.FIVE_MINUTES);

            // The manager is created on first resolve, and ILocalContinueWatchingService, built
            // eagerly in InitializeCoreServices, is then attached for lifecycle callbacks.
            Mvx.RegisterSingleton<IApplicationLifecycleManager>(() => {
                var manager = this.CreateApplicationLifecycleManager();
                // The local continue-watching store cleans out expired records at start.
                manager.RegisterApplicationLifecycleCallbacks(Mvx.Resolve<ILocalContinueWatchingService>());
                return manager;
            });
        }


        /// <summary>
        /// Selector, tile factory and cache are registered before the three sub-steps, which
        /// subclasses may override; only flow navigation has a body here.
        /// </summary>
        protected virtual void InitializeNavigation()
        {
            Mvx.LazyConstructAndRegisterSingleton<IPhxNavigationSelector, PhxNavigationSelector>();
            Mvx.RegisterType<ITileNavigationFactory, BaseTileNavigationFactory>();
            Mvx.LazyConstructAndRegisterSingleton<IPhxNavigationCache, PhxNavigationCache>();
            this.InitializeDeckNavigation();
            this.InitializeViewModelNavigation();
            this.InitializeFlowNavigation();
        }

        protected virtual void InitializeDeckNavigation()
        {
            
        }
        protected virtual void InitializeViewModelNavigation()
        {
            
        }
        protected virtual void InitializeFlowNavigation()
        {
            // Each route name maps to a flow key that must match a key given to RegisterFlowWorker
            // in FillFlowFactory. For example, nativeapp_flow uses the same lowercase string on
            // both sides, while the others use upper-case keys such as AUTHFLOW.
            IPhxNavigationService navService = Mvx.Resolve<IPhxNavigationService>();

            //nav flows
            navService.AddNavigableFlow("auth_flow",
                    new PhxNavigableFlowConfig("AUTHFLOW"));
            navService.AddNavigableFlow("logout_flow",
                    new PhxNavigableFlowConfig("LOGOUTFLOW"));
            navService.AddNavigableFlow("pin_flow",
                    new PhxNavigableFlowConfig("PINFLOW"));
            navService.AddNavigableFlow("parental_flow",
                    new PhxNavigableFlowConfig("PARENTALFLOW"));
            navService.AddNavigableFlow("media_flow",
                    new PhxNavigableFlowConfig("MEDIAFLOW"));
            navService.AddNavigableFlow("externalUrl_flow",
                    new PhxNavigableFlowConfig("EXTERNALURLFLOW"));
            navService.AddNavigableFlow("nativeapp_flow",
                    new PhxNavigableFlowConfig("nativeapp_flow"));
            
        }


        protected virtual void InitializeCoreServices()
        {
            // The cache service is constructed eagerly, first in this step.
            Mvx.ConstructAndRegisterSingleton<ICacheService, AkavacheCacheService>();

            Mvx.RegisterType<ISendRequestAdapter, OfflineUnsupportedSendRequestAdapter>();
            Mvx.RegisterType<ICacheMessageDispatcher, PhxCacheNativeMessageDispatcher>();
            Mvx.RegisterType<IPhxSoundEffectResolver, PhxSoundEffectResolver>();
            Mvx.ConstructAndRegisterSingleton<IPhxSoundEffectPlayer, PhxSoundEffectPlayer>();
            Mvx.ConstructAndRegisterSingleton<IPhxImageLoader, PhxImageLoader>();
            Mvx.LazyConstructAndRegisterSingleton<ISizeImageLoader, ZenvimexUrlImageBuilder>();

            // VersionInfo gets a new instance on every resolve, built from the current platform
            // and application properties.
            Mvx.RegisterType(typeof(VersionInfo), () => new VersionInfo(
                Mvx.Resolve<IPlatformProperties>(),
                Mvx.Resolve<IApplicationProperties>()));

            Mvx.ConstructAndRegisterSingleton<IApplicationSettings, ZenvimexApplicationSettings>();
            Mvx.LazyConstructAndRegisterSingleton<IZenvimexLoginSettings, ZenvimexLoginSettings>();
            Mvx.LazyConstructAndRegisterSingleton<IRecentSearchSettings<ISearchTerm>, ZenvimexRecentSearchSettings>();
            Mvx.LazyConstructAndRegisterSingleton<IUserCatalogContextStore, ZenvimexUserCatalogContextStore>();


            // The authentication registrations are all lazy, so none of them is constructed until
            // first resolved.
            Mvx.LazyConstructAndRegisterSingleton<IZenvimexAuthenticationProviderFactory, Zenvimex.Core.Authentication.ZenvimexAuthenticationProviderFactory>();

            Mvx.LazyConstructAndRegisterSingleton<IZenvimexGoAuthenticationProvider, ZenvimexGoAuthenticationProvider>();

            Mvx.LazyConstructAndRegisterSingleton<IElteraTBOXAuthenticationProvider, ZenvimexTBOXAuthenticationProvider>();
            
            Mvx.LazyConstructAndRegisterSingleton<IZenvimexAuthenticationSession, Zenvimex.Core.Authentication.ZenvimexAuthenticationSession>();

            Mvx.ConstructAndRegisterSingleton<IZenvimexAPIFactory, ZenvimexHeadendService>();
            // The headend service is built now and also exposed as IAppHeadendService, so both
            // interfaces share one object.
            Mvx.RegisterSingleton<IAppHeadendService>(Mvx.Resolve<IZenvimexAPIFactory>());

            Mvx.ConstructAndRegisterSingleton<IZenvimexAPIService, ZenvimexAPIService>();
            // Same sharing as above: IAPIService and IZenvimexAPIService are one object.
            Mvx.RegisterSingleton<IAPIService>(Mvx.Resolve<IZenvimexAPIService>());

            Mvx.LazyConstructAndRegisterSingleton<IMediaService, MediaService>();

            Mvx.RegisterType<IUserCatalogContextStoreListener, ZenvimexUserCatalogContextStoreListener>();
            
            // These catalog and continue-watching services are built eagerly, in this order,
            // during registration.
            Mvx.ConstructAndRegisterSingleton<IUserCatalogService, ZenvimexUserCatalogService>();
            Mvx.ConstructAndRegisterSingleton<IContinueWatchingService, ZenvimexContinueWatchingService>();
            Mvx.ConstructAndRegisterSingleton<IRemoteContinueWatchingService, ZenvimexRemoteContinueWatchingService>();
            Mvx.ConstructAndRegisterSingleton<ILocalContinueWatchingService, ZenvimexLocalContinueWatchingService>();


            // Assigning the listener resolves the store, constructing it lazily now, together with
            // a new listener instance. Both registrations above must come before this line.
            Mvx.Resolve<IUserCatalogContextStore>().Listener = Mvx.Resolve<IUserCatalogContextStoreListener>();

            // On first resolve the dispatcher is created and SetMainThreadContext is queued
            // through the main-thread dispatcher. The factory returns without waiting for that
            // action to run.
            Mvx.LazyConstructAndRegisterSingleton<IPhxBackgroundThreadDispatcher>(() => {
                var mainThreadDispatcher = Mvx.Resolve<IMvxMainThreadDispatcher>();
                IPhxBackgroundThreadDispatcher dispatcher = new PhxBackgroundThreadDispatcher();
                mainThreadDispatcher.RequestMainThreadAction(() => { dispatcher.SetMainThreadContext(); });
                return dispatcher;
            });
            Mvx.RegisterType<IAssetBaseToCarouselTileViewModelConverter, AssetBaseToCarouselTileViewModelConverterBase>();
            
            Mvx.LazyConstructAndRegisterSingleton<IDeepLinkConverter, ZenvimexDeepLinkConverter>();
            Mvx.LazyConstructAndRegisterSingleton<IPhxDeeplinkService, PhxDeeplinkService>();
            Mvx.LazyConstructAndRegisterSingleton<IPhxNotificationUserCategoryBuilder, ZenvimexNotificationUserCategoryBuilder>();

            Mvx.RegisterType<IPhxPushNotificationHandler, PhxDeepLinkPushNotificationHandler>();
            // The push category builder is created on first resolve with three converters under
            // the short keys ppcc, apppropcc and authsesscc.
            Mvx.LazyConstructAndRegisterSingleton<IPhxPushNotificationCategoryBuilder>(() => {
                var pushCategoryBuilder = new PhxPushNotificationCategoryBuilder();
                pushCategoryBuilder.RegisterConverter(new PlatformPropertiesCategoryConverter(), "ppcc");
                pushCategoryBuilder.RegisterConverter(new ApplicationPropertiesCategoryConverter(), "apppropcc");
                pushCategoryBuilder.RegisterConverter(new AuthenticationSessionCategoryConverter(), "authsesscc");
                return pushCategoryBuilder;
            });

            // Carousel data source caches are constructed eagerly at the end of core setup.
            Mvx.ConstructAndRegisterSingleton<Zenvimex.Core.Carousels.IUserCatalogDataSourceCache, Zenvimex.Core.Carousels.UserCatalogDataSourceCache>();
            Mvx.ConstructAndRegisterSingleton<Zenvimex.Core.Carousels.IDiscoImageDataSourceCache, Zenvimex.Core.Carousels.DiscoImageDataSourceCache>();
            Mvx.ConstructAndRegisterSingleton<Zenvimex.Core.Carousels.IAssetListDataSourceCache, Zenvimex.Core.Carousels.AssetListDataSourceCache>();
        }

        protected virtual void InitializeAppLocation()
        {

        }

        protected virtual void InitializeExceptionHandling()
        {
            // The task hook is global and static. The app-domain hook is attached only when an
            // IAppDomainWrapper is registered; otherwise unhandled exceptions are not routed to
            // this class.
            TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;

            IAppDomainWrapper appWrapper = null;
            if (Mvx.TryResolve<IAppDomainWrapper>(out appWrapper))
            {
                appWrapper.UnhandledException += App_UnhandledException;
            }
        }

        static void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            // Marking the exception observed keeps the runtime's unobserved-exception escalation
            // from applying; the exception is then logged, not rethrown.
            e.SetObserved();
            ExceptionHandler.LogException(e.Exception);
        }

        void App_UnhandledException(object sender, UnhandledExceptionWrapperArgs e)
        {
            // Unhandled exceptions go to HandleException rather than only being logged.
            ExceptionHandler.HandleException(e.Exception);
        }

        protected virtual void InitializeFlows()
        {
            // The flow factory is filled on first resolve, so a subclass override of
            // FillFlowFactory takes effect at that point.
            Mvx.RegisterSingleton<IFlowFactory>(() => {
                var flowFactory = new BaseFlowFactory();
                this.FillFlowFactory(flowFactory);
                return flowFactory;
            });
            Mvx.LazyConstructAndRegisterSingleton<IApplicationErrorFlowWorker, ApplicationErrorFlowWorker>();
        }

        protected virtual void InitializeProductServices()
        {

        }

        protected virtual void InitializeCopyAndFormats()
        {
            // IAppCopySetter is per resolve, so each caller, including the error prompt
            // extensions, works on its own setter.
            Mvx.RegisterType<IAppCopySetter, AppCopySetter>();
            // The formatted text factory is a singleton with asset and date-time formatters
            // registered under their REGISTER_ID keys.
            Mvx.RegisterSingleton<IFormattedTextFactory>(() => {
                var factory = new PhxFormattedTextFactory();
                factory.RegisterFormatter(new AssetTextFormatter(), AssetTextFormatter.REGISTER_ID);
                factory.RegisterFormatter(new DateTimeTextFormatter(), DateTimeTextFormatter.REGISTER_ID);
                return factory;
            });
            // A new search results converter is created for each resolve.
            Mvx.RegisterType<IMvxValueConverter<System.Collections.Generic.IEnumerable<AssetBase>, System.Collections.Generic.List<SearchSection>>, SearchResultsToSectionedSearchConverter>();
        }

        /// <summary>
        /// Base registrations run first. The configs in InitializeFlowNavigation refer to these key
        /// strings, so renaming a key here means renaming it there too.
        /// </summary>
        protected override void FillFlowFactory(IFlowFactory flowFactory)
        {
            base.FillFlowFactory(flowFactory);

            flowFactory.RegisterFlowWorker<IParentalFlow, ParentalFlowWorker>("PARENTALFLOW");

            flowFactory.RegisterFlowWorker<INativeLoginFlowWorker, NativeLoginFlowWorker>("LOGINFLOW");

            flowFactory.RegisterFlowWorker<IBrowserLoginFlowWorker, BrowserLoginFlowWorker>("WEBLOGINFLOW");

            flowFactory.RegisterFlowWorker<IMediaFlowWorker, MediaFlowWorker>("MEDIAFLOW");

            flowFactory.RegisterFlowWorker<IAuthFlowWorker, AuthFlowWorker>("AUTHFLOW");

            flowFactory.RegisterFlowWorker<IPinFlowWorker, PinFlowWorker>("PINFLOW");

            flowFactory.RegisterFlowWorker<IProviderFlowWorker, ProviderFlowWorker>("PROVIDERFLOW");

            flowFactory.RegisterFlowWorker<ILogoutFlowWorker, LogoutFlowWorker>("LOGOUTFLOW");

            flowFactory.RegisterFlowWorker<IDeviceReplaceFlowWorker, DeviceReplaceFlowWorker>("DEVICEFLOW");

            flowFactory.RegisterFlowWorker<IPromptFlowWorker, PromptFlowWorker>("PROMPTFLOW");

            flowFactory.RegisterFlowWorker<IPopoverFlowWorker, PopoverFlowWorker>("POPOVERFLOW");

            flowFactory.RegisterFlowWorker<IOfflineFlowWorker, OfflineFlowWorker>("OFFLINEFLOW");

            flowFactory.RegisterFlowWorker<IEntitlementFlowWorker, NoRestrictionsEntitlementFlowWorker>("ENTITLEMENTFLOW");

            flowFactory.RegisterFlowWorker<IEntitlementTierFlowWorker, EntitlementTierFlowWorker>("ENTITLEMENTTIERFLOW");

            flowFactory.RegisterFlowWorker<IExternalBrowserFlowWorker, ExternalBrowserFlowWorker>("EXTERNALURLFLOW");

            flowFactory.RegisterFlowWorker<IResetViewStackFlowWorker, ResetViewStackFlowWorker>("RESETVIEWSTACKFLOW");

            flowFactory.RegisterFlowWorker<IInputFlowWorker, InputFlowWorker>("INPUTFLOW");

            flowFactory.RegisterFlowWorker<IAppSetupFlowWorker, AppSetupFlowWorker>("APPSETUPFLOW");

            flowFactory.RegisterFlowWorker<IGatedFlowWorker, GatedFlowWorker>("GATEDFLOW");

            flowFactory.RegisterFlowWorker<IExitFlowWorker, ExitFlowWorker>("EXITFLOW");
            
            flowFactory.RegisterFlowWorker<ICastFlowWorker, CastFlowWorker>("CASTFLOW");

            flowFactory.RegisterFlowWorker<IPlayerErrorFlow, PlayerErrorFlow>("PLAYERERRORFLOW");

            flowFactory.RegisterFlowWorker<INativeAppFlowWorker, NativeAppFlowWorker>("nativeapp_flow");

            flowFactory.RegisterFlowWorker<IPlaybackTimeoutFlowWorker, PlaybackTimeoutFlowWorker>("PLAYBACKTIMEOUTFLOW");

            flowFactory.RegisterFlowWorker<IWatchlistActionFlowWorker, WatchlistActionFlowWorker>("WATCHLISTACTIONFLOW");

            flowFactory.RegisterFlowWorker<IPhxDeepLinkingFlowWorker, PhxDeepLinkingFlowWorker>("DEEPLINKINGFLOW");

            flowFactory.RegisterFlowWorker<INavigationTransactionFlowWorker, NavigationTransactionFlowWorker>("NAVIGATIONTRANSACTIONFLOW");
        }
	}
}
