/*
 * Configures this app at startup by overriding the hooks of ZenvimexCoreApp. It registers
 * services, config, converters, flow workers and analytics in the Mvx IoC container, and sets
 * boolean behaviour flags. It also declares navigation decks and view model routes, all keyed by
 * plain strings. Deck children and each view model's Decks list refer to each other only through
 * these strings, so a key renamed in one place must be renamed in the other. Most layout choices
 * branch on IPlatformProperties.DeviceFormFactor (Handset, Tablet, Unknown) and OS.
 * LiveEntryCriteria gates entry to the "live" route on an EPG refresh.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using MvvmCross.Platform;
using MvvmCross.Core.Platform;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;

using Phoenix.Core;

using Zenvimex.Core;
using Zenvimex.Core.Carousels;
using Zenvimex.Core.ViewModels;

namespace Zenvimex.Go.Core
{
    public class ZenvimexApp : ZenvimexCoreApp
    {
        /// <summary>
        /// The endpoint is registered as one built instance, so every Resolve&lt;IEndPoint&gt;
        /// returns this same object and any later change to Host or Path is seen by all its users.
        /// The two Lazy registrations construct GoContentDiscoveryConfig and StubConfigSettings
        /// only on their first Resolve.
        /// </summary>
        protected override void InitializeAppLocation()
        {
            IEndPoint endPoint = new BaseEndPoint();
            endPoint.Host = "stream-sw.mobileplayer.example/";
            endPoint.Path = "go-mobile-440/";
            Mvx.RegisterSingleton<IEndPoint>(endPoint);
            Mvx.LazyConstructAndRegisterSingleton<IZenvimexContentDiscoveryConfig, GoContentDiscoveryConfig>();

            Mvx.LazyConstructAndRegisterSingleton<IConfigSettings, StubConfigSettings>();


        }

        /// <summary>
        /// Base runs first, so each key below is set after whatever the base sets for the same key.
        /// </summary>
        protected override void SetupAppBehaviour(IPhxBehaviours behaviours)
        {
            base.SetupAppBehaviour(behaviours);

            behaviours.SetBoolBehaviourForKey("should_support_chromecast", true);
            behaviours.SetBoolBehaviourForKey("unmerged_page_bundle", true);
            behaviours.SetBoolBehaviourForKey("gated_login", true);
            behaviours.SetBoolBehaviourForKey("push_notifications", true);

            // These flags are set to false explicitly rather than left unset.
            behaviours.SetBoolBehaviourForKey("support_external_screen_playback", false);
            behaviours.SetBoolBehaviourForKey("support_deeplink", true);

            behaviours.SetBoolBehaviourForKey("support_fta_continue_watching", false);

            behaviours.SetBoolBehaviourForKey("support_promo_tiles", true);


            behaviours.SetBoolBehaviourForKey("support_deeplink_redirect_resolution", true);

        }

        /// <summary>
        /// The EPG service is only registered lazily here. LiveEntryCriteria resolves IEPGService,
        /// so this registration must be in place before any navigation to "live". IFlowFactory and
        /// IPhxNavigationService are resolved, not registered, here, so they must already be in the
        /// container when this hook runs.
        /// </summary>
        protected override void InitializeProductServices()
        {
            Mvx.LazyConstructAndRegisterSingleton<IEPGService, ZenvimexEPGService>();
            Mvx.LazyConstructAndRegisterSingleton<IZenvimexIQService, ZenvimexIQService>();

            // Flow workers are bound to interface/implementation pairs under string keys; code
            // that starts a flow must use the same key, e.g. "APPSETUPFLOW" yields
            // GoAppSetupFlowWorker.
            Mvx.Resolve<IFlowFactory>().RegisterFlowWorker<IRemoteRecordFlowWorker, RemoteRecordFlowWorker>("REMOTERECORDFLOW");
            Mvx.Resolve<IFlowFactory>().RegisterFlowWorker<IAppSetupFlowWorker, GoAppSetupFlowWorker>("APPSETUPFLOW");

            // Sets the flag on the shared navigation service instance, so every later navigation
            // uses the virtual backstack.
            Mvx.Resolve<IPhxNavigationService>().UseVirtualBackstack = true;
        }

        /// <summary>
        /// Calls base first, then registers two text converters on top of it. Each lambda builds
        /// its FragmentDefinition styles and returns the converter that uses them.
        /// </summary>
        protected override void InitializeCopyAndFormats()
        {
            base.InitializeCopyAndFormats();

            Mvx.RegisterSingleton<IMvxValueConverter<IList<ISearchTerm>, List<Selection<ISearchTerm>>>>(() =>
            {
                // The three styles differ only in colour or font; all are 16pt.
                var normal = new FragmentDefinition().WithFontColor(Color.White).WithFont("ZenvimexText-Regular").WithFontSize(16f);
                var bold = new FragmentDefinition().WithFontColor(Color.White).WithFont("ZenvimexText-Bold").WithFontSize(16f);
                var recommend = new FragmentDefinition().WithFontColor(Color.Gray).WithFont("ZenvimexText-Regular").WithFontSize(16f);

                // The arguments go in as normal, recommend, bold, which is not the order the
                // styles are declared in. The converter's parameter order decides which style each
                // term gets, so keep this order when editing.
                return new SearchTermsToSelectionsConverter(normal, recommend, bold);
            });

            Mvx.RegisterSingleton<IMvxValueConverter<IList<string>, IFormattedText>>(() =>
            {
                // No font size is set on either style, so the size is whatever FragmentDefinition
                // uses by default; the colours come from GoThemeConstants.
                var normal = new FragmentDefinition().WithFontColor(GoThemeConstants.LightGreyTileText).WithFont("ZenvimexText-Regular");
                var bold = new FragmentDefinition().WithFontColor(GoThemeConstants.GreyTileText).WithFont("ZenvimexText-Bold");

                return new CarouselTileTitleConverter(normal, bold);
            });
        }

        /// <summary>
        /// RegisterType, unlike the singleton registrations, gives a new
        /// ShowBasedTileNavigationFactory on each Resolve.
        /// </summary>
        protected override void InitializeNavigation()
        {
            base.InitializeNavigation();

            Mvx.RegisterType<ITileNavigationFactory, ShowBasedTileNavigationFactory>();
            // The base stack name "://main" pairs with MainViewModel, which is also the type of
            // the "main" route and of the app start.
            Mvx.Resolve<IPhxNavigationService>().SetBaseNavigationStack("://main", typeof(MainViewModel));
        }


        protected override void InitializeAppStart()
        {
            // MainViewModel is the first view model shown when the app starts.
            base.RegisterAppStart<MainViewModel>();
        }

        /// <summary>
        /// Registers every deck by name, with Name repeating the key. Children lists the view model
        /// route keys that belong to the deck. The view model configs then join decks by putting
        /// these names in their Decks lists.
        /// </summary>
        protected override void InitializeDeckNavigation()
        {
            IPhxNavigationService navigationService = Mvx.Resolve<IPhxNavigationService>();
            IPlatformProperties properties = Mvx.Resolve<IPlatformProperties>();


            // main_deck's children depend on form factor. Any value other than Handset or Unknown
            // (e.g. Tablet) gets only the 3 tabs home, live and anytime. Unknown gets 17 keys,
            // including kids, search and most settings pages. Handset gets 12, with settings
            // pages, feedback, terms_conditions and faq_main but no kids or search.
            navigationService.AddNavigableDeck("main_deck",
                new PhxNavigableDeckConfig
                {
                    Name = "main_deck",
                    Target = "main",
                    Children = properties.DeviceFormFactor != FormFactor.Handset && properties.DeviceFormFactor != FormFactor.Unknown ? 
                                new List<string>
                                {
                                    "home",
                                    "live",
                                    "anytime"
                                }
                                :properties.DeviceFormFactor == FormFactor.Unknown ?
                                        new List<string>
                                        {
                                            "home",
                                            "live",
                                            "anytime",
                                            "kids",
                                            "search",
                                            "settings",
                                            "parental",
                                            "pin_settings",
                                            "manage_devices",
                                            "data_usage",
                                            "privacy",
                                            "search_settings",
                                            "faq",
                                            "tvscan_settings",
                                            "system_settings",
                                            "video_settings",
                                            "logout_settings"
                                        }
                                        :new List<string>
                                        {
                                            "home",
                                            "live",
                                            "anytime",
                                            "settings",
                                            "parental",
                                            "manage_devices",
                                            "data_usage",
                                            "privacy",
                                            "faq",
                                            "feedback",
                                            "terms_conditions",
                                            "faq_main"
                                        }
                });

            // "collection" appears here and also in dialog_deck, so that key is a child of two
            // decks.
            navigationService.AddNavigableDeck("collection_deck",
                new PhxNavigableDeckConfig
                {
                    Name = "collection_deck",
                    Children = new List<string>
                    {
                        "collection", "apps"
                    }
                });

            navigationService.AddNavigableDeck("synopsis_deck",
                new PhxNavigableDeckConfig
                {
                    Name = "synopsis_deck",
                    Children = new List<string>
                    {
                        "synopsis"
                    }
                });

            // Separate kids and search decks exist only when the form factor is known; on Unknown
            // both keys are children of main_deck instead.
            if (properties.DeviceFormFactor != FormFactor.Unknown)
            {
                navigationService.AddNavigableDeck("kids_deck",
                    new PhxNavigableDeckConfig
                    {
                        Name = "kids_deck",
                        Children = new List<string>
                        {
                            "kids"
                        }
                    });
            }

            if (properties.DeviceFormFactor != FormFactor.Unknown)
            {
                navigationService.AddNavigableDeck("search_deck",
                    new PhxNavigableDeckConfig
                    {
                        Name = "search_deck",
                        Children = new List<string>
                        {
                            "search"
                        }
                    });
            }

            // Children of the dialog deck. Most of the matching routes below present as
            // OverlayPage with DeckBackStack true.
            navigationService.AddNavigableDeck("dialog_deck",
                    new PhxNavigableDeckConfig
                    {
                        Name = "dialog_deck",
                        Children = new List<string>
                        {
                            "provider",
                            "login",
                            "device",
                            "prompt",
                            "provider_info",
                            "collection",
                            "eltera_browser",
                            "browser",
                            "offline",
                            "marketing",
                            "tvscan",
                            "dialog_terms_conditions",
                            "input",
                            "manage_tv_channels",
                            "installing",
                            "force_update",
                            "image_prompt"
                        }
                    });

            // Settings deck children; the "settings" route uses this deck as its backing deck on
            // every form factor except Handset.
            navigationService.AddNavigableDeck("settings_deck",
                    new PhxNavigableDeckConfig
                    {
                        Name = "settings_deck",
                        Children = new List<string>
                        {
                            "settings", "parental", "manage_devices", "data_usage", "privacy", "faq", "feedback", "terms_conditions" ,"search_settings", "tvscan_settings", "pin_settings", "system_settings", "logout_settings"
                        }
                    });

            // Both the "player" and "embedded_player" routes name this deck, though only "player"
            // is listed as its child.
            navigationService.AddNavigableDeck("player_deck",
                    new PhxNavigableDeckConfig
                    {
                        Name = "player_deck",
                        Children = new List<string>
                        {
                            "player"
                        }
                    });
            // Holds both PIN entry and PIN change; the "pin" route enables the deck backstack only
            // on Android.
            navigationService.AddNavigableDeck("pin_deck",
                    new PhxNavigableDeckConfig
                    {
                        Name = "pin_deck",
                        Children = new List<string>
                        {
                            "pin", "change_pin"
                        }
                    });
        }

        /// <summary>
        /// Registers each route key with its view model type, default presentation, decks, and the
        /// DeckPresented and DeckBackStack flags. Values that vary by device are worked out into
        /// locals just before the route that uses them. Route keys must match the deck Children
        /// strings above.
        /// </summary>
        protected override void InitializeViewModelNavigation()
        {
            IPhxNavigationService navigationService = Mvx.Resolve<IPhxNavigationService>();
            IPlatformProperties properties = Mvx.Resolve<IPlatformProperties>();

            // VMs for all devices.
            navigationService.AddNavigableViewModel("main",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof(MainViewModel),
                    DefaultPresentationType = PhxNavigationPresentationType.BackwardReplace,
                    Decks = new List<string> { "main_deck" },
                    DeckPresented = false,
                    DeckBackStack = false
                });

            navigationService.AddNavigableViewModel("home",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof(HomeCatalogViewModel),
                    DefaultPresentationType = PhxNavigationPresentationType.Tab,
                    Decks = new List<string> { "main_deck" },
                    DeckPresented = false,
                    DeckBackStack = false
                });

            // This config takes LiveEntryCriteria, so entering "live" goes through that EPG check.
            // "player" is declared as embeddable inside this view model.
            navigationService.AddNavigableViewModel("live",
                new PhxNavigableViewModelConfig(LiveEntryCriteria)
                {
                    Type = typeof(LiveViewModel),
                    DefaultPresentationType = PhxNavigationPresentationType.Tab,
                    Decks = new List<string> { "main_deck" },
                    DeckPresented = false,
                    DeckBackStack = false,
                    EmbeddableViewModels = new List<string> { "player" }
                });

            navigationService.AddNavigableViewModel("anytime",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof(AnytimeCategoryTreeViewModel),
                    DefaultPresentationType = PhxNavigationPresentationType.Tab,
                    Decks = new List<string> { "main_deck" },
                    DeckPresented = false,
                    DeckBackStack = false
                });

            // Only "faq_main" switches type: Handset uses MainFAQViewModel, every other form
            // factor uses FAQViewModel. The separate "faq" route always uses FAQViewModel.
            Type typeForFaq = typeof(FAQViewModel);

            if (properties.DeviceFormFactor == FormFactor.Handset)
            {
                typeForFaq = typeof(MainFAQViewModel);
            }

            navigationService.AddNavigableViewModel("faq_main",
                new PhxNavigableViewModelConfig
                {
                    Type = typeForFaq,
                    DefaultPresentationType = PhxNavigationPresentationType.Tab,
                    Decks = new List<string> { "main_deck" },
                    DeckPresented = false,
                    DeckBackStack = false
                });

            // Modal is the fallback. iOS Handset becomes Page and iOS Tablet becomes Sheet, while
            // any Android device or any Unknown form factor keeps Modal. For example, an Android
            // tablet shows kids as Modal.
            PhxNavigationPresentationType showType = PhxNavigationPresentationType.Modal;

            if (properties.DeviceFormFactor == FormFactor.Handset && properties.OS == OSEnvironment.iOS)
            {
                showType = PhxNavigationPresentationType.Page;
            }
            else if(properties.DeviceFormFactor == FormFactor.Tablet && properties.OS == OSEnvironment.iOS)
            {
                showType = PhxNavigationPresentationType.Sheet;
            }

            navigationService.AddNavigableViewModel("kids",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof(KidsViewModel),
                    DefaultPresentationType = showType,
                    Decks = new List<string> { "kids_deck" },
                    DeckPresented = false,
                    DeckBackStack = false
                });

            // Same rules as the kids presentation but kept as its own variable, so changing one
            // does not change the other.
            PhxNavigationPresentationType searchShowType = PhxNavigationPresentationType.Modal;

            if (properties.DeviceFormFactor == FormFactor.Handset && properties.OS == OSEnvironment.iOS)
            {
                searchShowType = PhxNavigationPresentationType.Page;
            }
            else if(properties.DeviceFormFactor == FormFactor.Tablet && properties.OS == OSEnvironment.iOS)
            {
                searchShowType = PhxNavigationPresentationType.Sheet;
            }

            navigationService.AddNavigableViewModel("search",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof(SearchViewModel),
                    DefaultPresentationType = searchShowType,
                    Decks = new List<string> { "search_deck" },
                    DeckPresented = false,
                    DeckBackStack = false
                });

            // Handset shows settings as a tab in main_deck; any other form factor shows it as a
            // Page backed by settings_deck.
            PhxNavigationPresentationType settingsShowType = properties.DeviceFormFactor == FormFactor.Handset ? PhxNavigationPresentationType.Tab : PhxNavigationPresentationType.Page;

            string backingDeck = properties.DeviceFormFactor == FormFactor.Handset ? "main_deck" : "settings_deck";

            navigationService.AddNavigableViewModel("settings",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof(SettingsViewModel),
                    DefaultPresentationType = settingsShowType,
                    Decks = new List<string> { backingDeck },
                    DeckPresented = false,
                    DeckBackStack = properties.OS == OSEnvironment.Android && properties.DeviceFormFactor == FormFactor.Tablet
                });

            // Handset uses SynopsisDeckViewModel shown FullScreenModal with DeckPresented true.
            // Other form factors use SynopsisViewModel as a Page with DeckPresented false.
            // DeckBackStack is true in both cases.
            PhxNavigationPresentationType synopsisType = properties.DeviceFormFactor == FormFactor.Handset ? PhxNavigationPresentationType.FullScreenModal : PhxNavigationPresentationType.Page;

            Type typeForSynopsis = typeof(SynopsisViewModel);

            if (properties.DeviceFormFactor == FormFactor.Handset)
            {
                typeForSynopsis = typeof(SynopsisDeckViewModel);
            }

            navigationService.AddNavigableViewModel("synopsis",
                new PhxNavigableViewModelConfig
                {
                    Type = typeForSynopsis,
                    DefaultPresentationType = synopsisType,
                    Decks = new List<string> { "synopsis_deck" },
                    DeckPresented = properties.DeviceFormFactor == FormFactor.Handset  ? true : false,
                    DeckBackStack = true
                });

            // Dialog routes share this pattern: OverlayPage in dialog_deck with DeckBackStack
            // true. The exceptions are "login" on Unknown and the Modal routes
            // dialog_terms_conditions, installing and force_update.
            navigationService.AddNavigableViewModel("provider",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof(ProviderViewModel),
                    DefaultPresentationType = PhxNavigationPresentationType.OverlayPage,
                    Decks = new List<string> { "dialog_deck" },
                    DeckPresented = false,
                    DeckBackStack = true,
                });

            navigationService.AddNavigableViewModel("provider_info",
                    new PhxNavigableViewModelConfig
                    {
                        Type = typeof(ProviderInfoViewModel),
                        DefaultPresentationType = PhxNavigationPresentationType.OverlayPage,
                        Decks = new List<string> { "dialog_deck" },
                        DeckPresented = false,
                        DeckBackStack = true,
                    });

            navigationService.AddNavigableViewModel("push_message",
                    new PhxNavigableViewModelConfig
                    {
                        Type = typeof(PushMessageViewModel),
                        DefaultPresentationType = PhxNavigationPresentationType.OverlayPage,
                        Decks = new List<string> { "dialog_deck" },
                        DeckPresented = false,
                        DeckBackStack = true,
                    });

            // Login is Modal only when the form factor is Unknown, and OverlayPage otherwise.
            PhxNavigationPresentationType loginType = properties.DeviceFormFactor == FormFactor.Unknown ? PhxNavigationPresentationType.Modal : PhxNavigationPresentationType.OverlayPage;

            navigationService.AddNavigableViewModel("login",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof(LoginViewModel),
                    DefaultPresentationType = loginType,
                    Decks = new List<string> { "dialog_deck" },
                    DeckPresented = false,
                    DeckBackStack = true,
                });

            navigationService.AddNavigableViewModel("device",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof(DeviceReplaceViewModel),
                    DefaultPresentationType = PhxNavigationPresentationType.OverlayPage,
                    Decks = new List<string> { "dialog_deck" },
                    DeckPresented = false,
                    DeckBackStack = true,
                });

            navigationService.AddNavigableViewModel("collection",
               new PhxNavigableViewModelConfig
               {
                   Type = typeof(CollectionCategoryTreeViewModel),
                   DefaultPresentationType = (properties.OS == OSEnvironment.iOS) ? (properties.DeviceFormFactor == FormFactor.Handset) ? PhxNavigationPresentationType.Page : PhxNavigationPresentationType.Sheet : PhxNavigationPresentationType.Modal,
                   Decks = new List<string> { "collection_deck" },
                   DeckPresented = false,
                   DeckBackStack = false
               });

            navigationService.AddNavigableViewModel("prompt",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof(PromptViewModel),
                    DefaultPresentationType = PhxNavigationPresentationType.OverlayPage,
                    Decks = new List<string> { "dialog_deck" },
                    DeckPresented = false,
                    DeckBackStack = true,
                });

            navigationService.AddNavigableViewModel("image_prompt",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof(ImagePromptViewModel),
                    DefaultPresentationType = PhxNavigationPresentationType.OverlayPage,
                    Decks = new List<string> { "dialog_deck" },
                    DeckPresented = false,
                    DeckBackStack = true,
                });

            // An empty Decks list leaves the popover in no deck, and both deck flags are off.
            navigationService.AddNavigableViewModel("popover",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof(PopoverViewModel),
                    DefaultPresentationType = PhxNavigationPresentationType.Popover,
                    Decks = new List<string> { },
                    DeckPresented = false,
                    DeckBackStack = false,
                });

            navigationService.AddNavigableViewModel("dialog_prompt",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof(DialogPromptViewModel),
                    DefaultPresentationType = PhxNavigationPresentationType.OverlayPage,
                    Decks = new List<string> { "dialog_deck" },
                    DeckPresented = false,
                    DeckBackStack = true,
                });

            navigationService.AddNavigableViewModel("input",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof(InputDialogViewModel),
                    DefaultPresentationType = PhxNavigationPresentationType.OverlayPage,
                    Decks = new List<string> { "dialog_deck" },
                    DeckPresented = false,
                    DeckBackStack = true,
                });



            // Modal, unlike the OverlayPage used by most dialog_deck routes.
            navigationService.AddNavigableViewModel("dialog_terms_conditions",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof(DialogTermsConditionsViewModel),
                    DefaultPresentationType = PhxNavigationPresentationType.Modal,
                    Decks = new List<string> { "dialog_deck" },
                    DeckPresented = false,
                    DeckBackStack = true,
                });

            navigationService.AddNavigableViewModel("offline",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof(OfflineViewModel),
                    DefaultPresentationType = PhxNavigationPresentationType.OverlayPage,
                    Decks = new List<string> { "dialog_deck" },
                    DeckPresented = false,
                    DeckBackStack = true,
                });

            navigationService.AddNavigableViewModel("marketing",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof(MarketingViewModel),
                    DefaultPresentationType = PhxNavigationPresentationType.OverlayPage,
                    Decks = new List<string> { "dialog_deck" },
                    DeckPresented = false,
                    DeckBackStack = true,
                });

            navigationService.AddNavigableViewModel("browser",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof(BrowserViewModel),
                    DefaultPresentationType = PhxNavigationPresentationType.OverlayPage,
                    Decks = new List<string> { "dialog_deck" },
                    DeckPresented = false,
                    DeckBackStack = true,
                });

            navigationService.AddNavigableViewModel("eltera_browser",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof(ElteraLoginBrowserViewModel),
                    DefaultPresentationType = PhxNavigationPresentationType.OverlayPage,
                    Decks = new List<string> { "dialog_deck" },
                    DeckPresented = false,
                    DeckBackStack = true,
                });

            // The "installing" key maps to LoadingViewModel, presented Modal in dialog_deck.
            navigationService.AddNavigableViewModel("installing",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof(LoadingViewModel),
                    DefaultPresentationType = PhxNavigationPresentationType.Modal,
                    Decks = new List<string> { "dialog_deck" },
                    DeckPresented = false,
                    DeckBackStack = true,
                });

            navigationService.AddNavigableViewModel("force_update",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof(ForceUpdateViewModel),
                    DefaultPresentationType = PhxNavigationPresentationType.Modal,
                    Decks = new List<string> { "dialog_deck" },
                    DeckPresented = false,
                    DeckBackStack = true,
                });

            // player and embedded_player share player_deck and both disable the deck backstack;
            // they differ only in type.
            navigationService.AddNavigableViewModel("player",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof(PlayerViewModel),
                    DefaultPresentationType = PhxNavigationPresentationType.Modal,
                    Decks = new List<string> { "player_deck" },
                    DeckPresented = false,
                    DeckBackStack = false
                });

            navigationService.AddNavigableViewModel("embedded_player",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof(EmbeddedPlayerViewModel),
                    DefaultPresentationType = PhxNavigationPresentationType.Modal,
                    Decks = new List<string> { "player_deck" },
                    DeckPresented = false,
                    DeckBackStack = false
                });

            // The PIN screen keeps a deck backstack on Android only.
            navigationService.AddNavigableViewModel("pin",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof(PinViewModel),
                    DefaultPresentationType = PhxNavigationPresentationType.Modal,
                    Decks = new List<string> { "pin_deck" },
                    DeckPresented = false,
                    DeckBackStack = (properties.OS == OSEnvironment.Android)
                });

            // Shared by the ten settings sub-pages that follow: Handset gets Push, Tablet gets
            // Page and Unknown gets Detail. Any other form factor value leaves
            // PhxNavigationPresentationType.Unknown.
            PhxNavigationPresentationType managePresentation = PhxNavigationPresentationType.Unknown;
            if (properties.DeviceFormFactor == FormFactor.Handset)
            {
                managePresentation = PhxNavigationPresentationType.Push;
            }
            else if (properties.DeviceFormFactor == FormFactor.Tablet)
            {
                managePresentation = PhxNavigationPresentationType.Page;
            }
            else if(properties.DeviceFormFactor == FormFactor.Unknown)
            {
                managePresentation = PhxNavigationPresentationType.Detail;
            }

            // False only for the Unknown form factor; every sub-page below uses this value, and
            // every one sits in main_deck.
            bool deckBackstackManage = !(properties.DeviceFormFactor == FormFactor.Unknown);

            navigationService.AddNavigableViewModel("parental",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof(ParentalViewModel),
                    DefaultPresentationType = managePresentation,
                    Decks = new List<string> { "main_deck" },
                    DeckPresented = false,
                    DeckBackStack = deckBackstackManage
                });

            navigationService.AddNavigableViewModel("manage_devices",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof(ManageDevicesViewModel),
                    DefaultPresentationType = managePresentation,
                    Decks = new List<string> { "main_deck" },
                    DeckPresented = false,
                    DeckBackStack = deckBackstackManage
                });

            navigationService.AddNavigableViewModel("data_usage",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof(DataUsageViewModel),
                    DefaultPresentationType = managePresentation,
                    Decks = new List<string> { "main_deck" },
                    DeckPresented = false,
                    DeckBackStack = deckBackstackManage
                });

            navigationService.AddNavigableViewModel("privacy",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof(PrivacyViewModel),
                    DefaultPresentationType = managePresentation,
                    Decks = new List<string> { "main_deck" },
                    DeckPresented = false,
                    DeckBackStack = deckBackstackManage
                });

            // The "faq" route uses FAQViewModel and the settings-page presentation on every
            // device, independent of the "faq_main" switch above.
            navigationService.AddNavigableViewModel("faq",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof(FAQViewModel),
                    DefaultPresentationType = managePresentation,
                    Decks = new List<string> { "main_deck" },
                    DeckPresented = false,
                    DeckBackStack = deckBackstackManage
                });

            navigationService.AddNavigableViewModel("feedback",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof(FeedbackViewModel),
                    DefaultPresentationType = managePresentation,
                    Decks = new List<string> { "main_deck" },
                    DeckPresented = false,
                    DeckBackStack = deckBackstackManage
                });

            navigationService.AddNavigableViewModel("terms_conditions",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof(TermsConditionsViewModel),
                    DefaultPresentationType = managePresentation,
                    Decks = new List<string> { "main_deck" },
                    DeckPresented = false,
                    DeckBackStack = deckBackstackManage
                });

            navigationService.AddNavigableViewModel("pin_settings",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof(PinSettingsViewModel),
                    DefaultPresentationType = managePresentation,
                    Decks = new List<string> { "main_deck" },
                    DeckPresented = false,
                    DeckBackStack = deckBackstackManage
                });
            navigationService.AddNavigableViewModel("system_settings",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof(SystemSettingsViewModel),
                    DefaultPresentationType = managePresentation,
                    Decks = new List<string> { "main_deck" },
                    DeckPresented = false,
                    DeckBackStack = deckBackstackManage
                });
            navigationService.AddNavigableViewModel("search_settings",
                new PhxNavigableViewModelConfig
                {
                    Type = typeof(SearchSettingsViewModel),
                    DefaultPresentationType = managePresentation,
                    Decks = new List<string> { "main_deck" },
                    DeckPresented = false,
                    DeckBackStack = deckBackstackManage
                });
        }
        /// <summary>
        /// Does no setup of its own; all configuration happens in the overridden hooks.
        /// </summary>
        public ZenvimexApp()
        {

        }

        /// <summary>
        /// Base registrations run first. The analytics service is built lazily by the factory on
        /// its first Resolve, so IMvxMessenger and ISegmentAnalyticsProvider need to be registered
        /// by that first Resolve, not when this method runs.
        /// </summary>
        protected override void InitializeAnalytics()
        {
            base.InitializeAnalytics();

            Mvx.LazyConstructAndRegisterSingleton<ISegmentAnalyticsProvider, SegmentAnalyticsProvider>();

            Mvx.LazyConstructAndRegisterSingleton<IAnalyticsService>(() =>
            {
                var analytics = new AnalyticsService(Mvx.Resolve<IMvxMessenger>());
                // The explicit cast throws InvalidCastException at construction time if the
                // resolved provider does not implement IAnalyticsProvider.
                analytics.RegisterAnalyticsProvider((IAnalyticsProvider)Mvx.Resolve<ISegmentAnalyticsProvider>());

                return analytics;
            });
        }

        /// <summary>
        /// Returns the completion source at once and settles it from a thread-pool task. The result
        /// is true only when RefreshEPGAsync finishes and EPGIsLoaded is then true. A refresh that
        /// completes with EPGIsLoaded false gives false, and a refresh that throws also gives
        /// false.
        /// </summary>
        protected TaskCompletionSource<bool> LiveEntryCriteria(IPhxNavigationRequest request)
        {
            var epgLoaded = new TaskCompletionSource<bool>();

            // Resolved on the calling thread before the background task starts, so a missing
            // registration throws out of this method rather than settling the result as false.
            IEPGService epgService = Mvx.Resolve<IEPGService>();

            Task.Run(async () =>
                {
                    try
                    {
                        await epgService.RefreshEPGAsync();

                        // TrySetResult is used instead of SetResult because it returns false
                        // rather than throwing if the source is already completed. The source is
                        // created without RunContinuationsAsynchronously, so awaiting code may
                        // resume on this pool thread.
                        epgLoaded.TrySetResult(epgService.EPGIsLoaded);
                    }
                    catch (Exception)
                    {
                        // Any exception from the refresh, including a faulted task, is turned into
                        // a false result instead of being left unobserved on the background task.
                        epgLoaded.TrySetResult(false);
                    }
                });

            return epgLoaded;
        }
    }
}
