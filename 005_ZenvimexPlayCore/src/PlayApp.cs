/*
 * Configures the Play variant of the app by overriding setup hooks of ZenvimexApp. It registers
 * the endpoint and configuration singletons with the MvvmCross container, chooses a lifecycle
 * manager, and adds flow workers. It also registers EPG, deep-link and analytics services, sets a
 * behaviour flag, and fills the navigation service with a table of view model configs keyed by
 * string. Most hooks resolve IPlatformProperties and branch on DeviceFormFactor (TV, Phone,
 * Tablet) and sometimes OS, so that service must be registered whenever those hooks run. The class
 * has no fields, so all state passes through the container, the flow factory, the behaviours
 * object and the navigation service.
 */
using Zenvimex.Core;
using Zenvimex.Core.Carousels;
using Zenvimex.Core.ViewModels;
using Zenvimex.Go.Core;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using Phoenix.Core;
using System.Collections.Generic;

namespace Zenvimex.Play.Core
{
    /// <summary>
    /// FillFlowFactory, InitializeAnalytics and SetupAppBehaviour call their base versions before
    /// adding to them. InitializeAppLocation, InitializeProductServices and
    /// InitializeViewModelNavigation never call base. CreateApplicationLifecycleManager defers to
    /// base on every form factor except TV.
    /// </summary>
    public class PlayApp : ZenvimexApp
    {
        protected override void InitializeAppLocation()
        {
            // Declaring localEnv as IEndPoint rather than BaseEndPoint matters: the generic
            // RegisterSingleton call infers its type argument from the variable's static type, so
            // the instance is registered under IEndPoint and resolves for that interface.
            IEndPoint localEnv = new BaseEndPoint();
            // Host and Path are set on the instance before it is registered, so anything that
            // resolves IEndPoint receives an object that already carries these values.
            localEnv.Host = "app-service.media.example";
            localEnv.Path = "now-mobile-132/";
            Mvx.RegisterSingleton( localEnv );

            // These are lazy registrations, so the concrete types are constructed on the first
            // resolve of their interface rather than here. Their constructor dependencies only
            // need to be registered by that later point.
            Mvx.LazyConstructAndRegisterSingleton<IZenvimexContentDiscoveryConfig, PlayContentDiscoveryConfig>();
            Mvx.LazyConstructAndRegisterSingleton<IConfigSettings, ZenvimexConfigSettings>();
        }

        /// <summary>
        /// On TV this builds a PlayTVApplicationLifecycleManager from four services resolved at
        /// call time. Every other form factor gets whatever the base class creates.
        /// </summary>
        protected override IApplicationLifecycleManager CreateApplicationLifecycleManager()
        {
            // Mvx.Resolve throws when a type is not registered. On TV, IMvxMessenger,
            // IFlowFactory, IAppCopySetter and IPlatformProperties must therefore all be in the
            // container before this runs.
            if ( Mvx.Resolve<IPlatformProperties>().DeviceFormFactor == FormFactor.TV )
                return new PlayTVApplicationLifecycleManager( Mvx.Resolve<IMvxMessenger>(), Mvx.Resolve<IFlowFactory>(), Mvx.Resolve<IAppCopySetter>(), Mvx.Resolve<IPlatformProperties>() );
            else
                return base.CreateApplicationLifecycleManager();
        }

        /// <summary>
        /// Adds TV-only flow workers on top of the base set. Phones and tablets get exactly what
        /// the base class registers.
        /// </summary>
        protected override void FillFlowFactory( IFlowFactory flowFactory )
        {
            // Base runs first, so the three TV registrations below are made after any
            // registrations the base class makes on the same factory.
            base.FillFlowFactory( flowFactory );

            if ( Mvx.Resolve<IPlatformProperties>().DeviceFormFactor == FormFactor.TV )
            {
                // Each worker is registered against its interface under a literal string key. Any
                // code that looks a flow up by name has to use the same spelling.
                flowFactory.RegisterFlowWorker<IGatedFlowWorker, PlayTVGatedFlowWorker>( "GATEDFLOW" );
                flowFactory.RegisterFlowWorker<IParentalFlow, PlayTVParentalFlowWorker>( "PARENTALFLOW" );
                flowFactory.RegisterFlowWorker<ITVScanFlowWorker, TVScanFlowWorker>( "TVSCANFLOW" );
            }
        }

        /// <summary>
        /// Chooses the EPG service implementation by form factor, then switches the navigation
        /// service to a virtual back stack on every device.
        /// </summary>
        protected override void InitializeProductServices()
        {
            if ( Mvx.Resolve<IPlatformProperties>().DeviceFormFactor == FormFactor.TV )
            {
                // TV registers its own EPG service, which falls back on the tuner's guide. Only TV
                // also registers a deep-link service here.
                Mvx.LazyConstructAndRegisterSingleton<IEPGService, ZenvimexTVEPGService>();
                // StubDeeplinkService is registered lazily, so it is built only if something
                // resolves IPhxDeeplinkService.
                Mvx.LazyConstructAndRegisterSingleton<IPhxDeeplinkService, StubDeeplinkService>();
            }
            else
            {
                // Phones and tablets get ZenvimexEPGService and register no IPhxDeeplinkService in
                // this method.
                Mvx.LazyConstructAndRegisterSingleton<IEPGService, ZenvimexEPGService>();
            }

            // Unlike the lazy registrations above, IPhxNavigationService is resolved immediately,
            // so it must already be in the container when this hook runs.
            var navService = Mvx.Resolve<IPhxNavigationService>();
            navService.UseVirtualBackstack = true;
        }

        /// <summary>
        /// Builds the navigation table. Each AddNavigableViewModel call maps a string key to a
        /// config giving the view model type, its default presentation flags, its decks, whether
        /// the deck is presented and whether the deck keeps a back stack. Many keys are registered
        /// in both branches of a form-factor test with different types or flags. A few keys
        /// (dtv_player, tvscan, manage_tv_channels, apps, change_pin, video_settings) are
        /// registered only on TV.
        /// </summary>
        protected override void InitializeViewModelNavigation()
        {
            // Both services are resolved once here and reused for every registration below.
            var service = Mvx.Resolve<IPhxNavigationService>();
            var props = Mvx.Resolve<IPlatformProperties>();

            // main and home are configured the same on every device. main uses MasterDetail, while
            // home and most other main_deck entries use Presentation.
            service.AddNavigableViewModel( "main", new PhxNavigableViewModelConfig { Type = typeof( MainViewModel ), DefaultPresentationType = PhxNavigationPresentationType.MasterDetail, Decks = new List<string> { "main_deck" }, DeckPresented = false, DeckBackStack = false } );
            service.AddNavigableViewModel( "home",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof( HomeCatalogViewModel ),
                    DefaultPresentationType = PhxNavigationPresentationType.Presentation,
                    Decks = new List<string>() { "main_deck" },
                    DeckPresented = false,
                    DeckBackStack = false
                } );

            // The TV live view embeds both player and dtv_player. Both keys are registered further
            // down, and dtv_player sits under the same TV test, so on TV the embed list names only
            // registered keys.
            if ( props.DeviceFormFactor == FormFactor.TV )
            {
                service.AddNavigableViewModel( "live",
                       new PhxNavigableViewModelConfig
                       {
                           Type = typeof( TVLiveViewModel ),
                           DefaultPresentationType = PhxNavigationPresentationType.Presentation,
                           Decks = new List<string>() { "main_deck" },
                           DeckPresented = false,
                           DeckBackStack = false,
                           EmbeddableViewModels = new List<string> { "player", "dtv_player" }
                       } );
            }
            else
            {
                // Only the non-TV live entry passes LiveEntryCriteria to the config constructor.
                // It embeds just player, the only player key registered on phones and tablets.
                service.AddNavigableViewModel( "live",
                       new PhxNavigableViewModelConfig( LiveEntryCriteria )
                       {
                           Type = typeof( LiveViewModel ),
                           DefaultPresentationType = PhxNavigationPresentationType.Presentation,
                           Decks = new List<string>() { "main_deck" },
                           DeckPresented = false,
                           DeckBackStack = false,
                           EmbeddableViewModels = new List<string> { "player" }
                       } );
            }

            service.AddNavigableViewModel( "anytime",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof( AnytimeCategoryTreeViewModel ),
                    DefaultPresentationType = PhxNavigationPresentationType.Presentation,
                    Decks = new List<string>() { "main_deck" },
                    DeckPresented = false,
                    DeckBackStack = false
                } );

            // faq_main uses MainFAQViewModel on every form factor except Phone, where it becomes
            // FAQViewModel. The separate faq key below also maps to FAQViewModel off TV, so on a
            // phone both keys open the same type.
            var faqType = typeof( MainFAQViewModel );
            if ( props.DeviceFormFactor == FormFactor.Phone )
            {
                faqType = typeof( FAQViewModel );
            }

            service.AddNavigableViewModel( "faq_main",
                new PhxNavigableViewModelConfig
                {
                    Type = faqType,
                    DefaultPresentationType = PhxNavigationPresentationType.Presentation,
                    Decks = new List<string>() { "main_deck" },
                    DeckPresented = false,
                    DeckBackStack = false
                } );

            // On TV, kids is a plain Presentation in main_deck. Off TV it moves to its own
            // kids_deck and gains NoHistoryNoBreadcrumb.
            if ( props.DeviceFormFactor == FormFactor.TV )
            {
                service.AddNavigableViewModel( "kids",
                    new PhxNavigableViewModelConfig
                    {
                        Type = typeof( KidsCatalogViewModel ),
                        DefaultPresentationType = PhxNavigationPresentationType.Presentation,
                        Decks = new List<string>() { "main_deck" },
                        DeckPresented = false,
                        DeckBackStack = false
                    } );
            }
            else
            {
                // Off TV the default is NoHistoryNoBreadcrumb | Presentation, and only iOS swaps
                // the second flag. An iOS phone gets MasterDetailSingle and an iOS tablet gets
                // MasterDetailRight. A phone or tablet on any other OS keeps Presentation.
                var presType = PhxNavigationPresentationType.NoHistoryNoBreadcrumb | PhxNavigationPresentationType.Presentation;

                if ( props.DeviceFormFactor == FormFactor.Phone && props.OS == OSEnvironment.iOS )
                {
                    presType = PhxNavigationPresentationType.NoHistoryNoBreadcrumb | PhxNavigationPresentationType.MasterDetailSingle;
                }
                else if ( props.DeviceFormFactor == FormFactor.Tablet && props.OS == OSEnvironment.iOS )
                {
                    presType = PhxNavigationPresentationType.NoHistoryNoBreadcrumb | PhxNavigationPresentationType.MasterDetailRight;
                }

                service.AddNavigableViewModel( "kids",
                    new PhxNavigableViewModelConfig
                    {
                        Type = typeof( KidsViewModel ),
                        DefaultPresentationType = presType,
                        Decks = new List<string>() { "kids_deck" },
                        DeckPresented = false,
                        DeckBackStack = false,
                    } );
            }

            // Search follows the same split as kids. TV uses PlayTVSearchViewModel in main_deck,
            // while other devices use SearchViewModel in its own search_deck.
            if ( props.DeviceFormFactor == FormFactor.TV )
            {
                service.AddNavigableViewModel( "search",
               new PhxNavigableViewModelConfig
               {
                   Type = typeof( PlayTVSearchViewModel ),
                   DefaultPresentationType = PhxNavigationPresentationType.Presentation,
                   Decks = new List<string>() { "main_deck" },
                   DeckPresented = false,
                   DeckBackStack = false,
               } );
            }
            else
            {
                // This repeats the flag choice made for kids in a separate block, so a change to
                // one block does not carry over to the other.
                var presType = PhxNavigationPresentationType.NoHistoryNoBreadcrumb | PhxNavigationPresentationType.Presentation;

                if ( props.DeviceFormFactor == FormFactor.Phone && props.OS == OSEnvironment.iOS )
                {
                    presType = PhxNavigationPresentationType.NoHistoryNoBreadcrumb | PhxNavigationPresentationType.MasterDetailSingle;
                }
                else if ( props.DeviceFormFactor == FormFactor.Tablet && props.OS == OSEnvironment.iOS )
                {
                    presType = PhxNavigationPresentationType.NoHistoryNoBreadcrumb | PhxNavigationPresentationType.MasterDetailRight;
                }

                service.AddNavigableViewModel( "search",
               new PhxNavigableViewModelConfig
               {
                   Type = typeof( SearchViewModel ),
                   DefaultPresentationType = presType,
                   Decks = new List<string>() { "search_deck" },
                   DeckPresented = false,
                   DeckBackStack = false,
               } );
            }

            // The TV settings entry embeds ten sub-screens by key, and each key is registered
            // later in this method. video_settings, like this list, is registered only on TV.
            if ( props.DeviceFormFactor == FormFactor.TV )
            {
                service.AddNavigableViewModel( "settings",
               new PhxNavigableViewModelConfig
               {
                   Type = typeof( PlayTVSettingsViewModel ),
                   DefaultPresentationType = PhxNavigationPresentationType.Presentation,
                   Decks = new List<string>() { "main_deck" },
                   DeckPresented = false,
                   DeckBackStack = false,
                   EmbeddableViewModels = new List<string>() { "parental", "pin_settings", "manage_devices", "data_usage", "privacy", "search_settings", "tvscan_settings", "faq", "system_settings", "video_settings" }
               } );
            }
            else
            {
                // Phones show settings as a plain Presentation in main_deck. Every other non-TV
                // device gets NoHistoryNoBreadcrumb | MasterDetailSingle in settings_deck.
                var presType = props.DeviceFormFactor == FormFactor.Phone ? PhxNavigationPresentationType.Presentation : PhxNavigationPresentationType.NoHistoryNoBreadcrumb | PhxNavigationPresentationType.MasterDetailSingle;
                var deck = props.DeviceFormFactor == FormFactor.Phone ? "main_deck" : "settings_deck";

                // DeckBackStack is true only when the OS is Windows and the form factor is Tablet.
                // Every other combination keeps it false.
                service.AddNavigableViewModel( "settings",
               new PhxNavigableViewModelConfig
               {
                   Type = typeof( SettingsViewModel ),
                   DefaultPresentationType = presType,
                   Decks = new List<string>() { deck },
                   DeckPresented = false,
                   DeckBackStack = ( props.OS == OSEnvironment.Windows && props.DeviceFormFactor == FormFactor.Tablet ),
               } );
            }

            /* ------------------------------------------------------------------------------------- */

            if ( props.DeviceFormFactor == FormFactor.TV )
            {
                // On TV, synopsis is a MasterDetail entry in synopsis_deck, with neither deck
                // presentation nor a back stack.
                service.AddNavigableViewModel( "synopsis",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof( SynopsisViewModel ),
                    DefaultPresentationType = PhxNavigationPresentationType.MasterDetail,
                    Decks = new List<string>() { "synopsis_deck" },
                    DeckPresented = false,
                    DeckBackStack = false
                } );
            }
            else
            {
                // Off TV, phones get a Floating, deck-presented SynopsisDeckViewModel. Other
                // devices get a NoHistoryNoBreadcrumb | MasterDetailSingle SynopsisViewModel that
                // is not deck-presented. Both keep a back stack in synopsis_deck.
                var presType = props.DeviceFormFactor == FormFactor.Phone ? PhxNavigationPresentationType.Floating : PhxNavigationPresentationType.NoHistoryNoBreadcrumb | PhxNavigationPresentationType.MasterDetailSingle;

                var classType = typeof( SynopsisViewModel );
                if ( props.DeviceFormFactor == FormFactor.Phone )
                {
                    classType = typeof( SynopsisDeckViewModel );
                }

                service.AddNavigableViewModel( "synopsis",
                    new PhxNavigableViewModelConfig
                    {
                        Type = classType,
                        DefaultPresentationType = presType,
                        Decks = new List<string>() { "synopsis_deck" },
                        DeckPresented = props.DeviceFormFactor == FormFactor.Phone,
                        DeckBackStack = true
                    } );
            }

            /* ------------------------------------------------------------------------------------- */

            var type = PhxNavigationPresentationType.NoHistoryNoBreadcrumb | PhxNavigationPresentationType.MasterDetailSingle;

            // The provider, provider_info and push_message popovers are the same on every device
            // and share dialog_deck with a back stack.
            service.AddNavigableViewModel( "provider",
              new PhxNavigableViewModelConfig
              {
                  Type = typeof( ProviderViewModel ),
                  DefaultPresentationType = PhxNavigationPresentationType.Popover,
                  Decks = new List<string> { "dialog_deck" },
                  DeckPresented = false,
                  DeckBackStack = true
              } );

            service.AddNavigableViewModel( "provider_info",
              new PhxNavigableViewModelConfig
              {
                  Type = typeof( ProviderInfoViewModel ),
                  DefaultPresentationType = PhxNavigationPresentationType.Popover,
                  Decks = new List<string> { "dialog_deck" },
                  DeckPresented = false,
                  DeckBackStack = true
              } );

            service.AddNavigableViewModel( "push_message",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof( PushMessageViewModel ),
                    DefaultPresentationType = PhxNavigationPresentationType.Popover,
                    Decks = new List<string> { "dialog_deck", },
                    DeckPresented = false,
                    DeckBackStack = true,
                } );

            // These channel-scan screens exist only on TV. They also sit in dialog_deck with a
            // back stack, but are shown as Presentation rather than Popover.
            if ( props.DeviceFormFactor == FormFactor.TV )
            {
                service.AddNavigableViewModel( "tvscan",
                   new PhxNavigableViewModelConfig
                   {
                       Type = typeof( TVScanViewModel ),
                       DefaultPresentationType = PhxNavigationPresentationType.Presentation,
                       Decks = new List<string>() { "dialog_deck" },
                       DeckPresented = false,
                       DeckBackStack = true,
                   } );

                service.AddNavigableViewModel( "manage_tv_channels",
                   new PhxNavigableViewModelConfig
                   {
                       Type = typeof( ManageTVChannelsViewModel ),
                       DefaultPresentationType = PhxNavigationPresentationType.Presentation,
                       Decks = new List<string>() { "dialog_deck" },
                       DeckPresented = false,
                       DeckBackStack = true,
                   } );
            }

            // Login on TV is a plain Presentation. Elsewhere it takes the value of the variable
            // type, NoHistoryNoBreadcrumb | MasterDetailSingle, and this is the only place that
            // variable is read.
            var presentationType = props.DeviceFormFactor == FormFactor.TV ? PhxNavigationPresentationType.Presentation : type;

            service.AddNavigableViewModel( "login",
               new PhxNavigableViewModelConfig
               {
                   Type = typeof( LoginViewModel ),
                   DefaultPresentationType = presentationType,
                   Decks = new List<string> { "dialog_deck" },
                   DeckPresented = false,
                   DeckBackStack = true
               } );

            // The device replacement screen is a popover dialog configured the same on every
            // device.
            service.AddNavigableViewModel( "device",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof( DeviceReplaceViewModel ),
                    DefaultPresentationType = PhxNavigationPresentationType.Popover,
                    Decks = new List<string> { "dialog_deck" },
                    DeckPresented = false,
                    DeckBackStack = true
                } );

            // The nested conditional reads as follows: on Windows, phones get MasterDetailSingle
            // and any other form factor gets MasterDetailRight; on every other OS the result is
            // Presentation. For example, a Windows tablet gets MasterDetailRight and an iOS phone
            // gets Presentation.
            service.AddNavigableViewModel( "collection", new PhxNavigableViewModelConfig
            {
                Type = typeof( CollectionCategoryTreeViewModel ),
                DefaultPresentationType = props.OS == OSEnvironment.Windows ? props.DeviceFormFactor == FormFactor.Phone ? PhxNavigationPresentationType.MasterDetailSingle : PhxNavigationPresentationType.MasterDetailRight : PhxNavigationPresentationType.Presentation,
                Decks = new List<string> { "collection_deck" },
                DeckPresented = false,
                DeckBackStack = false
            } );

            // apps is registered only on TV and shares collection_deck with the collection entry.
            if(props.DeviceFormFactor == FormFactor.TV)
            {
                service.AddNavigableViewModel( "apps", 
                    new PhxNavigableViewModelConfig
                    {
                        Type = typeof(AppGridViewModel),
                        DefaultPresentationType = PhxNavigationPresentationType.Presentation,
                        Decks = new List<string>() { "collection_deck" },
                        DeckPresented = false,
                        DeckBackStack = false
                    } );
            }

            // popover is given an empty deck list, unlike the dialogs around it, and carries
            // NoHistoryNoBreadcrumb on top of Popover.
            service.AddNavigableViewModel( "popover", new PhxNavigableViewModelConfig
            {
                Type = typeof( PopoverViewModel ),
                DefaultPresentationType = PhxNavigationPresentationType.NoHistoryNoBreadcrumb | PhxNavigationPresentationType.Popover,
                Decks = new List<string> { },
                DeckPresented = false,
                DeckBackStack = false,
            } );

            // prompt, dialog_prompt and input are popovers in dialog_deck with a back stack,
            // configured the same on every device.
            service.AddNavigableViewModel( "prompt",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof( PromptViewModel ),
                    DefaultPresentationType = PhxNavigationPresentationType.Popover,
                    Decks = new List<string>() { "dialog_deck" },
                    DeckPresented = false,
                    DeckBackStack = true,
                } );

            service.AddNavigableViewModel( "dialog_prompt", new PhxNavigableViewModelConfig
            {
                Type = typeof( DialogPromptViewModel ),
                DefaultPresentationType = PhxNavigationPresentationType.Popover,
                Decks = new List<string> { "dialog_deck" },
                DeckPresented = false,
                DeckBackStack = true,
            } );

            service.AddNavigableViewModel( "input", new PhxNavigableViewModelConfig
            {
                Type = typeof( InputDialogViewModel ),
                DefaultPresentationType = PhxNavigationPresentationType.Popover,
                Decks = new List<string> { "dialog_deck" },
                DeckPresented = false,
                DeckBackStack = true,
            } );

            // The terms dialog uses Presentation instead of Popover, while still living in
            // dialog_deck with a back stack.
            service.AddNavigableViewModel( "dialog_terms_conditions",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof( DialogTermsConditionsViewModel ),
                    DefaultPresentationType = PhxNavigationPresentationType.Presentation,
                    Decks = new List<string> { "dialog_deck" },
                    DeckPresented = false,
                    DeckBackStack = true,
                } );

            // The TV test picks both the type and the presentation for offline. TV gets
            // PlayTVOfflineViewModel as a Presentation, and every other device gets
            // OfflineViewModel as a Popover.
            var offlineViewModelType = props.DeviceFormFactor == FormFactor.TV ? typeof( PlayTVOfflineViewModel ) : typeof( OfflineViewModel );
            var offlineViewModelPresentationType = props.DeviceFormFactor == FormFactor.TV ? PhxNavigationPresentationType.Presentation : PhxNavigationPresentationType.Popover;

            service.AddNavigableViewModel( "offline", new PhxNavigableViewModelConfig
            {
                Type = offlineViewModelType,
                DefaultPresentationType = offlineViewModelPresentationType,
                Decks = new List<string> { "dialog_deck" },
                DeckPresented = false,
                DeckBackStack = true,
            } );

            // marketing, browser and eltera_browser are popover dialogs in dialog_deck with a back
            // stack, and differ only in their view model type.
            service.AddNavigableViewModel( "marketing",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof( MarketingViewModel ),
                    DefaultPresentationType = PhxNavigationPresentationType.Popover,
                    Decks = new List<string> { "dialog_deck" },
                    DeckPresented = false,
                    DeckBackStack = true
                } );

            service.AddNavigableViewModel( "browser",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof( BrowserViewModel ),
                    DefaultPresentationType = PhxNavigationPresentationType.Popover,
                    Decks = new List<string> { "dialog_deck" },
                    DeckPresented = false,
                    DeckBackStack = true
                } );

            service.AddNavigableViewModel( "eltera_browser",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof(ElteraLoginBrowserViewModel),
                    DefaultPresentationType = PhxNavigationPresentationType.Popover,
                    Decks = new List<string> { "dialog_deck" },
                    DeckPresented = false,
                    DeckBackStack = true
                } );

            // installing maps to LoadingViewModel and is shown as a Presentation in dialog_deck.
            service.AddNavigableViewModel( "installing", new PhxNavigableViewModelConfig
            {
                Type = typeof( LoadingViewModel ),
                DefaultPresentationType = PhxNavigationPresentationType.Presentation,
                Decks = new List<string> { "dialog_deck" },
                DeckPresented = false,
                DeckBackStack = true
            } );

            // The TV's ForceUpdateViewModel on a TV, the non-TV one on phones and tablets.
            var forceUpdateViewModelType = props.DeviceFormFactor == FormFactor.TV ? typeof( PlayTVForceUpdateViewModel ) : typeof( ForceUpdateViewModel );

            // force_update is always a Presentation in dialog_deck with a back stack; only the
            // type chosen above depends on the form factor.
            service.AddNavigableViewModel( "force_update", new PhxNavigableViewModelConfig
            {
                Type = forceUpdateViewModelType,
                DefaultPresentationType = PhxNavigationPresentationType.Presentation,
                Decks = new List<string> { "dialog_deck" },
                DeckPresented = false,
                DeckBackStack = true
            } );

            /* ------------------------------------------------------------------------------------- */
            /**
             * Player
             **/
            var player = props.DeviceFormFactor == FormFactor.TV ? typeof( PlayTVPlayerViewModel ) : typeof( PlayerViewModel );
            // player, and on TV also dtv_player, share player_deck as MasterDetail with no back
            // stack. These are the keys the live entries list as embeddable.
            service.AddNavigableViewModel( "player",
                new PhxNavigableViewModelConfig
                {
                    Type = player,
                    DefaultPresentationType = PhxNavigationPresentationType.MasterDetail,
                    Decks = new List<string>() { "player_deck" },
                    DeckPresented = false,
                    DeckBackStack = false
                } );

            if ( props.DeviceFormFactor == FormFactor.TV )
            {
                service.AddNavigableViewModel( "dtv_player",
                    new PhxNavigableViewModelConfig
                    {
                        Type = typeof( PlayDTVPlayerViewModel ),
                        DefaultPresentationType = PhxNavigationPresentationType.MasterDetail,
                        Decks = new List<string>() { "player_deck" },
                        DeckPresented = false,
                        DeckBackStack = false
                    } );
            }

            /* ------------------------------------------------------------------------------------- */
            /**
             * Parental
             **/
            service.AddNavigableViewModel( "pin",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof( PinViewModel ),
                    DefaultPresentationType = PhxNavigationPresentationType.MasterDetail,
                    Decks = new List<string>() { "pin_deck" },
                    DeckPresented = false,
                    DeckBackStack = props.OS == OSEnvironment.Windows
                } );

            // The pin entry registered just above keeps a deck back stack only on Windows.
            // change_pin exists only on TV, shares pin_deck and always keeps a back stack.
            if ( props.DeviceFormFactor == FormFactor.TV )
            {
                service.AddNavigableViewModel( "change_pin", new PhxNavigableViewModelConfig
                {
                    Type = typeof( ChangePinViewModel ),
                    DefaultPresentationType = PhxNavigationPresentationType.MasterDetail,
                    Decks = new List<string>() { "pin_deck" },
                    DeckPresented = false,
                    DeckBackStack = true,
                } );
            }

            // Every settings sub-screen registered below shares this presentation value. Phone
            // gets Presentation | NoHistoryNoBreadcrumb | Criteria, Tablet gets MasterDetail |
            // NoHistoryNoBreadcrumb | Criteria, and TV gets MasterDetailOverride |
            // NoHistoryNoBreadcrumb | Criteria. Any other form factor keeps the bare MasterDetail
            // set here, without Criteria.
            var specialSettingsType = PhxNavigationPresentationType.MasterDetail;
            if ( props.DeviceFormFactor == FormFactor.Phone )
            {
                specialSettingsType = PhxNavigationPresentationType.Presentation | PhxNavigationPresentationType.NoHistoryNoBreadcrumb | PhxNavigationPresentationType.Criteria;
            }
            else if ( props.DeviceFormFactor == FormFactor.Tablet )
            {
                specialSettingsType = PhxNavigationPresentationType.MasterDetail | PhxNavigationPresentationType.NoHistoryNoBreadcrumb | PhxNavigationPresentationType.Criteria;
            }
            else if ( props.DeviceFormFactor == FormFactor.TV )
            {
                specialSettingsType = PhxNavigationPresentationType.MasterDetailOverride | PhxNavigationPresentationType.NoHistoryNoBreadcrumb | PhxNavigationPresentationType.Criteria;
            }
            // The sub-screens keep a deck back stack on every device except TV, which is also
            // where the settings entry lists them as embeddable.
            var specialSettingsBackstack = !( props.DeviceFormFactor == FormFactor.TV );

            // Every sub-screen from here to the end of the method lives in main_deck on every
            // device and takes the same two shared values.
            service.AddNavigableViewModel( "parental",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof( ParentalViewModel ),
                    DefaultPresentationType = specialSettingsType,
                    Decks = new List<string>() { "main_deck" },
                    DeckPresented = false,
                    DeckBackStack = specialSettingsBackstack
                } );

            // manage_devices uses the same type on every device; only the shared flags vary.
            service.AddNavigableViewModel( "manage_devices", new PhxNavigableViewModelConfig
            {
                Type = typeof( ManageDevicesViewModel ),
                DefaultPresentationType = specialSettingsType,
                Decks = new List<string> { "main_deck" },
                DeckPresented = false,
                DeckBackStack = specialSettingsBackstack
            } );

            // On TV the data_usage key opens PlaybackSettingsViewModel; everywhere else it opens
            // DataUsageViewModel with the same shared flags.
            if ( props.DeviceFormFactor == FormFactor.TV )
            {
                service.AddNavigableViewModel( "data_usage",
                    new PhxNavigableViewModelConfig
                    {
                        Type = typeof( PlaybackSettingsViewModel ),
                        DefaultPresentationType = specialSettingsType,
                        Decks = new List<string>() { "main_deck" },
                        DeckPresented = false,
                        DeckBackStack = specialSettingsBackstack
                    } );
            }
            else
            {
                service.AddNavigableViewModel( "data_usage",
                    new PhxNavigableViewModelConfig
                    {
                        Type = typeof( DataUsageViewModel ),
                        DefaultPresentationType = specialSettingsType,
                        Decks = new List<string>() { "main_deck" },
                        DeckPresented = false,
                        DeckBackStack = specialSettingsBackstack
                    } );
            }

            // privacy uses one type on all devices.
            service.AddNavigableViewModel( "privacy",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof( PrivacyViewModel ),
                    DefaultPresentationType = specialSettingsType,
                    Decks = new List<string>() { "main_deck" },
                    DeckPresented = false,
                    DeckBackStack = specialSettingsBackstack
                } );

            // faq resolves to HelpViewModel on TV and to FAQViewModel elsewhere.
            var faqSpecialType = props.DeviceFormFactor == FormFactor.TV ? typeof( HelpViewModel ) : typeof( FAQViewModel );

            service.AddNavigableViewModel( "faq",
                new PhxNavigableViewModelConfig
                {
                    Type = faqSpecialType,
                    DefaultPresentationType = specialSettingsType,
                    Decks = new List<string>() { "main_deck" },
                    DeckPresented = false,
                    DeckBackStack = specialSettingsBackstack
                } );

            service.AddNavigableViewModel( "feedback",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof( FeedbackViewModel ),
                    DefaultPresentationType = specialSettingsType,
                    Decks = new List<string>() { "main_deck" },
                    DeckPresented = false,
                    DeckBackStack = specialSettingsBackstack
                } );

            service.AddNavigableViewModel( "terms_conditions",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof( TermsConditionsViewModel ),
                    DefaultPresentationType = specialSettingsType,
                    Decks = new List<string>() { "main_deck" },
                    DeckPresented = false,
                    DeckBackStack = specialSettingsBackstack
                } );

            service.AddNavigableViewModel( "pin_settings",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof( PinSettingsViewModel ),
                    DefaultPresentationType = specialSettingsType,
                    Decks = new List<string>() { "main_deck" },
                    DeckPresented = false,
                    DeckBackStack = specialSettingsBackstack
                } );

            // tvscan_settings, system_settings and search_settings are registered on every device,
            // although only the TV settings entry names them as embeddable.
            service.AddNavigableViewModel( "tvscan_settings",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof(TVScanSettingsViewModel),
                    DefaultPresentationType = specialSettingsType,
                    Decks = new List<string>() { "main_deck" },
                    DeckPresented = false,
                    DeckBackStack = specialSettingsBackstack
                } );

            service.AddNavigableViewModel( "system_settings",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof(SystemSettingsViewModel),
                    DefaultPresentationType = specialSettingsType,
                    Decks = new List<string>() { "main_deck" },
                    DeckPresented = false,
                    DeckBackStack = specialSettingsBackstack
                } );

            service.AddNavigableViewModel( "search_settings",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof(SearchSettingsViewModel),
                    DefaultPresentationType = specialSettingsType,
                    Decks = new List<string>() { "main_deck" },
                    DeckPresented = false,
                    DeckBackStack = specialSettingsBackstack
                } );

            // video_settings is registered only on TV, in step with the TV-only embed list on the
            // settings entry.
            if ( props.DeviceFormFactor == FormFactor.TV )
            {
                service.AddNavigableViewModel( "video_settings",
                    new PhxNavigableViewModelConfig
                    {
                        Type = typeof( PlayTVFeedbackViewModel ),
                        DefaultPresentationType = specialSettingsType,
                        Decks = new List<string>() { "main_deck" },
                        DeckPresented = false,
                        DeckBackStack = specialSettingsBackstack
                    } );
            }
        }

        /// <summary>
        /// Registers IAnalyticsService after the base analytics setup. On TV the service is built
        /// by a factory so that a TV page model is set before anyone uses it.
        /// </summary>
        protected override void InitializeAnalytics()
        {
            base.InitializeAnalytics();

            if ( Mvx.Resolve<IPlatformProperties>().DeviceFormFactor == FormFactor.TV )
            {
                // The lambda runs on the first resolve, not now. IMvxMessenger is therefore
                // resolved at that point, and SetPageModel is applied to the single lazily built
                // instance before it is returned.
                Mvx.LazyConstructAndRegisterSingleton<IAnalyticsService>( () =>
                {
                    var service = new AnalyticsService( Mvx.Resolve<IMvxMessenger>() );
                    service.SetPageModel( new PlayTVAnalyticsPageModel() );
                    return service;
                } );
            }
            else
            {
                // Non-TV devices let the container construct AnalyticsService itself, and no page
                // model is set here.
                Mvx.LazyConstructAndRegisterSingleton<IAnalyticsService, AnalyticsService>();
            }
        }

        /// <summary>
        /// Runs the base behaviour setup first, then adds one flag for every device.
        /// </summary>
        protected override void SetupAppBehaviour(IPhxBehaviours behaviours)
        {
            base.SetupAppBehaviour(behaviours);
            // The key is a string literal, so anything that reads this behaviour must use the same
            // spelling.
            behaviours.SetBoolBehaviourForKey("support_external_screen_playback", true);
        }
    }
}
