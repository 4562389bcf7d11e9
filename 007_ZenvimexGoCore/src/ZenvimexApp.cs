/*
 * Sets up start-up for the app. It registers services and converters in the MvvmCross container,
 * sets behaviour switches, and declares the navigation decks and the keyed screens (view models)
 * that belong to them. Deck children are screen keys, and each screen config names its own decks,
 * so the deck and screen methods share one set of keys. Many presentation styles and deck
 * memberships are chosen from the form factor and OS read from IPlatformProperties. The live
 * screen's config is built with LiveEntryCriteria, which refreshes the EPG in the background and
 * reports whether it loaded.
 */
using Phoenix.Core;
using MvvmCross.Platform;
using System.Collections.Generic;
using Zenvimex.Core;
using Zenvimex.Core.Carousels;

using System.Threading.Tasks;

namespace Zenvimex.Go.Core
{
	/// <summary>
	/// App start-up for this app. Each override fills in one stage of the start-up that
	/// ZenvimexCoreApp defines: registrations, switches, text styles, decks and screens.
	/// </summary>
	public class ZenvimexApp : ZenvimexCoreApp
	{
		/// <summary>
		/// Registers the service endpoint and two config objects. The endpoint is a ready-made
		/// instance, while the other two use lazy registration, so their classes are constructed
		/// only when first resolved.
		/// </summary>
		protected override void InitializeAppLocation()
		{
			IEndPoint endPoint = new BaseEndPoint();
			endPoint.Host = "go-sw.player.example/";
			endPoint.Path = "go-mobile-400/";

			// Registering the instance itself means every resolve of IEndPoint returns this one
			// object, with the host and path set above.
			Mvx.RegisterSingleton (endPoint);

			// Binds the content discovery interface to GoContentDiscoveryConfig, whose override
			// returns this app's classification codes.
			Mvx.LazyConstructAndRegisterSingleton<IZenvimexContentDiscoveryConfig, GoContentDiscoveryConfig>();

            // Binds IConfigSettings to StubConfigSettings, which is built on first resolve.
            Mvx.LazyConstructAndRegisterSingleton<IConfigSettings, StubConfigSettings>();
		}
		 
		/// <summary>
		/// Applies the base defaults first and then sets this app's switches, so these assignments
		/// run after anything the base sets for the same keys.
		/// </summary>
		protected override void SetupAppBehaviour(IPhxBehaviours behaviours)
		{
			base.SetupAppBehaviour(behaviours);

			behaviours.SetBoolBehaviourForKey("should_support_chromecast", true);
			behaviours.SetBoolBehaviourForKey("unmerged_page_bundle", true);
			behaviours.SetBoolBehaviourForKey("gated_login", true);  
            behaviours.SetBoolBehaviourForKey("push_notifications", true);
            // support_external_screen_playback and support_fta_continue_watching are the two keys
            // turned off here; the other five keys in this method are turned on.
            behaviours.SetBoolBehaviourForKey("support_external_screen_playback", false);
            behaviours.SetBoolBehaviourForKey("support_deeplink", true);
            behaviours.SetBoolBehaviourForKey("support_fta_continue_watching", false);
        }

        /// <summary>
        /// Registers the EPG and IQ services lazily, adds the remote record flow worker and turns
        /// on the virtual back stack. It resolves IFlowFactory and IPhxNavigationService directly,
        /// and Mvx.Resolve throws for an unregistered type, so both must already be registered when
        /// this stage runs.
        /// </summary>
        protected override void InitializeProductServices()
        {
            // LiveEntryCriteria resolves IEPGService each time the live screen is requested, and
            // it relies on this registration.
            Mvx.LazyConstructAndRegisterSingleton<IEPGService, ZenvimexEPGService>();
            Mvx.LazyConstructAndRegisterSingleton<IZenvimexIQService, ZenvimexIQService>();

            // Pairs the key "REMOTERECORDFLOW" with RemoteRecordFlowWorker as the implementation
            // of IRemoteRecordFlowWorker in the flow factory.
            Mvx.Resolve<IFlowFactory>().RegisterFlowWorker<IRemoteRecordFlowWorker, RemoteRecordFlowWorker>("REMOTERECORDFLOW");

            Mvx.Resolve<IPhxNavigationService>().UseVirtualBackstack = true;
        }

        /// <summary>
        /// Keeps the base copy and formats, then registers two rich-text converters as singletons
        /// through factory lambdas. The fragment definitions are therefore created inside the
        /// lambda when the container builds each converter.
        /// </summary>
        protected override void InitializeCopyAndFormats()
        {
            base.InitializeCopyAndFormats();

            // Search-term converter: white regular text and white bold text at size 16, plus grey
            // regular text at size 16 for the inactive state.
            Mvx.RegisterSingleton<IMvxValueConverter<IList<ISearchTerm>, List<Selection<ISearchTerm>>>>(() =>
            { 
                var foregroundFragment = new FragmentDefinition()
                    .WithFontColor(Color.White)
                    .WithFont("ZenvimexText-Regular")
                    .WithFontSize(16);

                var foregroundBoldFragment = new FragmentDefinition()
                    .WithFontColor(Color.White)
                    .WithFont("ZenvimexText-Bold")
                    .WithFontSize(16);

                var foregroundInactiveFragment = new FragmentDefinition()
                    .WithFontColor(Color.Gray)
                    .WithFont("ZenvimexText-Regular")
                    .WithFontSize(16);

                // Override the foreground colour for the old search (uses selections rather than segment views)
                return new SearchTermsToSelectionsConverter(foregroundFragment, foregroundInactiveFragment, foregroundBoldFragment);
            });

            // Carousel tile title converter: a light grey regular fragment and a grey bold
            // fragment. Unlike the search converter, no font size is set here.
            Mvx.RegisterSingleton<IMvxValueConverter<IList<string>, IFormattedText>>(() =>
            {
				var foregroundFragment = new FragmentDefinition()
					.WithFontColor(GoThemeConstants.LightGreyTileText)
					.WithFont("ZenvimexText-Regular");

				var foregroundBoldFragment = new FragmentDefinition()
					.WithFontColor(GoThemeConstants.GreyTileText)
					.WithFont ("ZenvimexText-Bold");

                // Regular comes first and bold second here, which matches the declaration order
                // above.
                return new CarouselTileTitleConverter(foregroundFragment, foregroundBoldFragment);
            });
        }

        /// <summary>
        /// Runs the base navigation setup, then adds this app's tile navigation factory and the
        /// root of the navigation stack.
        /// </summary>
        protected override void InitializeNavigation()
        {
            base.InitializeNavigation();

            // RegisterType, unlike the singleton registrations in this class, makes the container
            // build a new ShowBasedTileNavigationFactory on each resolve.
            Mvx.RegisterType<ITileNavigationFactory, ShowBasedTileNavigationFactory>();

            // The stack root "://main" maps to MainViewModel. This is the same type registered as
            // the app start and as the "main" screen.
            Mvx.Resolve<IPhxNavigationService>().SetBaseNavigationStack("://main", typeof(MainViewModel));
        }

        protected override void InitializeAppStart()
        {
            // Makes MainViewModel the first view model shown when the app starts.
            RegisterAppStart<MainViewModel>();
        }

		/// <summary>
		/// Declares each navigable deck by name, together with the screen keys it holds. Several
		/// decks depend on the form factor: main_deck gets different children on phone, on TV and
		/// on everything else, and kids_deck and search_deck are added only when the device is not
		/// a TV.
		/// </summary>
		protected override void InitializeDeckNavigation ()
		{
			var navigationService = Mvx.Resolve<IPhxNavigationService> ();

			// The form factor chooses each branch below. For main_deck, a phone gets twelve
			// children, including the settings sub-screens and faq_main. A TV gets sixteen,
			// including kids and search. Any other form factor, such as a tablet, gets only home,
			// live and anytime.
			var application = Mvx.Resolve<IPlatformProperties>();

            // DECK DEFINITIONS

            navigationService.AddNavigableDeck("main_deck", new PhxNavigableDeckConfig()
			{
				Name = "main_deck",
				Target = "main",

				Children = application.DeviceFormFactor == FormFactor.Phone ?
				new List<string>
				{
					"home", "live", "anytime", "settings", "parental", "manage_devices", "data_usage", "privacy", "faq", "feedback", "terms_conditions", "faq_main"
				} :
				application.DeviceFormFactor != FormFactor.TV ?
				new List<string>
				{
					"home", "live", "anytime"
				} :
				new List<string>
				{
					"home", "live", "anytime", "kids", "search", "settings", "parental", "pin_settings", "manage_devices", "data_usage", "privacy", "search_settings", "faq", "tvscan_settings", "system_settings", "video_settings"
				}
			});

			// collection_deck and every deck after it set only Name and Children; main_deck is the
			// only deck given a Target.
			navigationService.AddNavigableDeck("collection_deck", new PhxNavigableDeckConfig()
			{
				Name = "collection_deck",

				Children = new List<string>
				{ 
					"collection", "apps"
				}
			});

			// synopsis_deck holds the single synopsis screen. The synopsis config sets
			// DeckPresented to true only on phone.
			navigationService.AddNavigableDeck ("synopsis_deck", new PhxNavigableDeckConfig ()
			{
				Name = "synopsis_deck",

				Children = new List<string> {

					"synopsis"
				}
			});

            // Skipped on TV, where main_deck lists kids among its children. The kids screen config
            // still names kids_deck on every form factor.
            if (application.DeviceFormFactor != FormFactor.TV)
            {
                // on TV kids is top-level
                navigationService.AddNavigableDeck("kids_deck", new PhxNavigableDeckConfig()
                {
                    Name = "kids_deck",

                    Children = new List<string>
                    {
                        "kids"
                    }
                });
            }

            // Skipped on TV for the same reason: there, search is one of main_deck's children.
            if (application.DeviceFormFactor != FormFactor.TV)
            {
                // on TV search is top-level
                navigationService.AddNavigableDeck("search_deck", new PhxNavigableDeckConfig()
                {
                    Name = "search_deck",

                    Children = new List<string>
                    {
                        "search"
                    }
                });
            }

            // common decks
            // --

            navigationService.AddNavigableDeck("dialog_deck", new PhxNavigableDeckConfig()
			{
				Name = "dialog_deck",

				Children = new List<string> { 

					"provider", "login", "device", "prompt", "provider_info", "collection", "eltera_browser", "browser", "offline", "marketing", "tvscan", "dialog_terms_conditions", "input", "manage_tv_channels", "installing", "force_update"
				}
			});

			// The settings screen uses settings_deck on every form factor except phone. On phone
			// it is placed in main_deck.
			navigationService.AddNavigableDeck ("settings_deck", new PhxNavigableDeckConfig () {

				Name = "settings_deck",

				Children = new List<string> {
					"settings", "parental", "manage_devices", "data_usage", "privacy", "faq", "feedback", "terms_conditions", "search_settings", "tvscan_settings", "pin_settings", "system_settings"
				}
			});

			// player_deck holds the player screen, which the live screen also lists as embeddable.
			navigationService.AddNavigableDeck("player_deck", new PhxNavigableDeckConfig()
			{
				Name = "player_deck",

				Children = new List<string> { 

					"player"
				}
			});

            // pin_deck groups the PIN entry screen and the change-PIN screen.
            navigationService.AddNavigableDeck("pin_deck", new PhxNavigableDeckConfig()
            {
                Name = "pin_deck",

                Children = new List<string> {

                    "pin", "change_pin"
                }
            });
        }

        /// <summary>
        /// Registers every screen key with its view model type, default presentation and decks.
        /// Each screen sets DeckPresented and DeckBackStack on its own, and every screen placed in
        /// dialog_deck sets DeckBackStack to true.
        /// </summary>
        protected override void InitializeViewModelNavigation()
        {
            var navigationService = Mvx.Resolve<IPhxNavigationService>();

            // OS and DeviceFormFactor from this object drive every presentation, type and deck
            // choice below.
            var application = Mvx.Resolve<IPlatformProperties>();

            // VIEW MODEL DEFINITIONS

            // main container
            navigationService.AddNavigableViewModel("main", new PhxNavigableViewModelConfig
            {
                Type = typeof(MainViewModel),
                DefaultPresentationType = PhxNavigationPresentationType.Open,
                Decks = new List<string>
                {
                    "main_deck"
                },
                DeckPresented = false,
                DeckBackStack = false
            });

            // HOME
            navigationService.AddNavigableViewModel("home", new PhxNavigableViewModelConfig
            {
                Type = typeof(HomeCatalogViewModel),
                DefaultPresentationType = PhxNavigationPresentationType.Replace,
                Decks = new List<string>
                {
                    "main_deck"
                },
                DeckPresented = false,
                DeckBackStack = false
            });

            // LIVE
            navigationService.AddNavigableViewModel("live", new PhxNavigableViewModelConfig(LiveEntryCriteria)
            {
                Type = typeof(LiveViewModel),
                DefaultPresentationType = PhxNavigationPresentationType.Replace,
                Decks = new List<string>
                {
                    "main_deck"
                },
                DeckPresented = false,
                DeckBackStack = false,
                EmbeddableViewModels = new List<string>
                {
                    "player" // all the tile players can be embedded
                }
            });

            // ANYTIME
            navigationService.AddNavigableViewModel("anytime", new PhxNavigableViewModelConfig
            {
                Type = typeof(AnytimeCategoryTreeViewModel),
                DefaultPresentationType = PhxNavigationPresentationType.Replace,
                Decks = new List<string>
                {
                    "main_deck"
                },
                DeckPresented = false,
                DeckBackStack = false
            });

			// FAQ (main)
			var faqViewModel = typeof (FAQViewModel);
			// On phone, faq_main maps to MainFAQViewModel. Other form factors use FAQViewModel,
			// the same type as the faq screen.
			if (application.DeviceFormFactor == FormFactor.Phone) {
				faqViewModel = typeof (MainFAQViewModel);
			}
			navigationService.AddNavigableViewModel("faq_main", new PhxNavigableViewModelConfig
			{
				Type = faqViewModel,
				DefaultPresentationType = PhxNavigationPresentationType.Replace,
				Decks = new List<string>
				{
					"main_deck"
				},
				DeckPresented = false,
				DeckBackStack = false
			});

			// An Android phone gets Modal and an Android tablet gets FullPopup. Any other
			// combination, including iOS and TV, keeps Push.
			var kidsPresentation = PhxNavigationPresentationType.Push;
			if(application.DeviceFormFactor == FormFactor.Phone && application.OS == OSEnvironment.Android ) {
				kidsPresentation = PhxNavigationPresentationType.Modal;
			}
			else if(application.DeviceFormFactor == FormFactor.Tablet && application.OS == OSEnvironment.Android) {
				kidsPresentation = PhxNavigationPresentationType.FullPopup;
			}

			// KIDS
			navigationService.AddNavigableViewModel("kids", new PhxNavigableViewModelConfig
			{
				Type = typeof(KidsViewModel),
				DefaultPresentationType = kidsPresentation,
				Decks = new List<string>
				{
					"kids_deck"
				},
				DeckPresented = false,
				DeckBackStack = false
			});

			// Same choice as for kids: Modal on an Android phone, FullPopup on an Android tablet,
			// Push otherwise.
			var searchPresentation = PhxNavigationPresentationType.Push;
			if(application.DeviceFormFactor == FormFactor.Phone && application.OS == OSEnvironment.Android ) {
				searchPresentation = PhxNavigationPresentationType.Modal;
			}
			else if(application.DeviceFormFactor == FormFactor.Tablet && application.OS == OSEnvironment.Android) {
				searchPresentation = PhxNavigationPresentationType.FullPopup;
			}

			// SEARCH
			navigationService.AddNavigableViewModel("search", new PhxNavigableViewModelConfig
			{
				Type = typeof(SearchViewModel),
				DefaultPresentationType = searchPresentation,
				Decks = new List<string>
				{
					"search_deck"
				},
				DeckPresented = false,
				DeckBackStack = false
			});

			// SETTINGS
			var settingsPresentation = application.DeviceFormFactor == FormFactor.Phone ? PhxNavigationPresentationType.Replace : PhxNavigationPresentationType.Modal;
			// On phone, settings replaces content inside main_deck; elsewhere it opens modally in
			// settings_deck. Its DeckBackStack is true only on an iOS tablet, so it is false on
			// any phone or on an Android tablet.
			var settingsDeck = application.DeviceFormFactor == FormFactor.Phone ? "main_deck" : "settings_deck";

			navigationService.AddNavigableViewModel("settings", new PhxNavigableViewModelConfig
            {
                Type = typeof(SettingsViewModel),
                DefaultPresentationType = settingsPresentation,
				Decks = new List<string> {
					settingsDeck
				},
				DeckPresented = false,
				DeckBackStack = (application.OS == OSEnvironment.iOS && application.DeviceFormFactor == FormFactor.Tablet)
            });

			// SYNOPSIS
			var synopsisPresentation = application.DeviceFormFactor == FormFactor.Phone ? PhxNavigationPresentationType.Page : PhxNavigationPresentationType.Modal;

			// Phone has an additional view model on top of the synopsisView until Xamarin support for the UIPageViewController lands in a stable version. 
			var synopsisViewModel = typeof(SynopsisViewModel);
			// On phone, synopsis maps to SynopsisDeckViewModel, shown as Page with DeckPresented
			// true. Other form factors get SynopsisViewModel, shown as Modal with DeckPresented
			// false.
			if(application.DeviceFormFactor == FormFactor.Phone) {
				synopsisViewModel = typeof (SynopsisDeckViewModel);
			}

			navigationService.AddNavigableViewModel("synopsis", new PhxNavigableViewModelConfig
			{
				Type = synopsisViewModel,
				DefaultPresentationType = synopsisPresentation,
				Decks = new List<string>
				{ 
					"synopsis_deck"
				},
				DeckPresented = application.DeviceFormFactor == FormFactor.Phone,
				DeckBackStack = true
			});

			// PROVIDER
			navigationService.AddNavigableViewModel("provider", new PhxNavigableViewModelConfig
			{
				Type = typeof(ProviderViewModel),
				DefaultPresentationType = PhxNavigationPresentationType.Popup,
				Decks = new List<string>
				{
					"dialog_deck"
				},
				DeckPresented = false,
				DeckBackStack = true
			});

			// PROVIDER INFO
			navigationService.AddNavigableViewModel ("provider_info", new PhxNavigableViewModelConfig {
				Type = typeof(ProviderInfoViewModel),
				DefaultPresentationType = PhxNavigationPresentationType.Popup,

				Decks = new List<string>
				{
					"dialog_deck"
				},
				DeckPresented = false,
				DeckBackStack = true
			});

			// PUSH MESSAGE
			navigationService.AddNavigableViewModel ("push_message", new PhxNavigableViewModelConfig {
				Type = typeof(PushMessageViewModel),
				DefaultPresentationType = PhxNavigationPresentationType.Popup,

				Decks = new List<string>
				{
					"dialog_deck"
				},
				DeckPresented = false,
				DeckBackStack = true
			});

			// Login is pushed on TV and shown as a popup on every other form factor.
			var loginPresentation = application.DeviceFormFactor == FormFactor.TV ? PhxNavigationPresentationType.Push : PhxNavigationPresentationType.Popup;

            // LOGIN
            navigationService.AddNavigableViewModel("login", new PhxNavigableViewModelConfig
            {
                Type = typeof(LoginViewModel),
				DefaultPresentationType = loginPresentation,
				Decks = new List<string>
				{
					"dialog_deck"
				},
				DeckPresented = false,
				DeckBackStack = true

            });

            // DEVICE REPLACE
            navigationService.AddNavigableViewModel("device", new PhxNavigableViewModelConfig
            {
                Type = typeof(DeviceReplaceViewModel),
                DefaultPresentationType = PhxNavigationPresentationType.Popup,
				Decks = new List<string>
				{
					"dialog_deck"
				},
				DeckPresented = false,
				DeckBackStack = true

            });

            // COLLECTION
            navigationService.AddNavigableViewModel("collection", new PhxNavigableViewModelConfig
            {
                Type = typeof(CollectionCategoryTreeViewModel),

                // On Android we present these modally our standard way. Applicable on both tablet and phone.
                // On iOS we push a separate nav stack.
                DefaultPresentationType = application.OS == OSEnvironment.Android ?
                    (application.DeviceFormFactor == FormFactor.Phone ? PhxNavigationPresentationType.Modal : PhxNavigationPresentationType.FullPopup) :
                    PhxNavigationPresentationType.Push,

                // on iOS tablet we want collections to override the main_deck so it covers the input area unlike other nav cases
                //  for now just override collections pushed into the collections page in case we don't want people in collections while searching
                // on Android we need this overiding to present video player in collections page
                Decks = new List<string>
                {
                    "collection_deck"
                },
                DeckPresented = false,
                DeckBackStack = false
            });

            // PROMPT
            navigationService.AddNavigableViewModel("prompt", new PhxNavigableViewModelConfig
            {
                Type = typeof(PromptViewModel),
                DefaultPresentationType = PhxNavigationPresentationType.Popup,
				Decks = new List<string>
				{
					"dialog_deck"
				},
				DeckPresented = false,
				DeckBackStack = true
            });

            // POPOVER - used on popovers that are in a tablet layout
            navigationService.AddNavigableViewModel("popover", new PhxNavigableViewModelConfig
            {
                Type = typeof(PopoverViewModel),
                DefaultPresentationType = PhxNavigationPresentationType.Popover,
				Decks = new List<string>
				{
					
				},
				DeckPresented = false,
				DeckBackStack = false
            });

			// DIALOG_PROMPT
			navigationService.AddNavigableViewModel("dialog_prompt", new PhxNavigableViewModelConfig
			{
				Type = typeof(DialogPromptViewModel),
				DefaultPresentationType = PhxNavigationPresentationType.Popup,
				Decks = new List<string>
				{
					"dialog_deck"
				},
				DeckPresented = false,
				DeckBackStack = true
			});

			// INPUT
			navigationService.AddNavigableViewModel ("input", new PhxNavigableViewModelConfig {
				Type = typeof (InputDialogViewModel),
				DefaultPresentationType = PhxNavigationPresentationType.Popup,
				Decks = new List<string> {
					"dialog_deck"
				}, 
				DeckPresented = false,
				DeckBackStack = true
			});

			// TERMS AND CONDITIONS
			navigationService.AddNavigableViewModel("dialog_terms_conditions", new PhxNavigableViewModelConfig
			{
				Type = typeof(DialogTermsConditionsViewModel),
				DefaultPresentationType = PhxNavigationPresentationType.Push,
				Decks = new List<string>
				{
					"dialog_deck"
				},
				DeckPresented = false,
				DeckBackStack = true
			});


			// OFFLINE
			navigationService.AddNavigableViewModel("offline", new PhxNavigableViewModelConfig
			{
				Type = typeof(OfflineViewModel),
				DefaultPresentationType = PhxNavigationPresentationType.Popup,
				Decks = new List<string>
				{
					"dialog_deck"
				},
				DeckPresented = false,
				DeckBackStack = true
			});


			// MARKETING
			navigationService.AddNavigableViewModel("marketing", new PhxNavigableViewModelConfig
			{
				Type = typeof(MarketingViewModel),
				DefaultPresentationType = PhxNavigationPresentationType.Popup,
				Decks = new List<string>
				{
					"dialog_deck"
				},
				DeckPresented = false,
				DeckBackStack = true
			});

			// BROWSER
			navigationService.AddNavigableViewModel ("browser", new PhxNavigableViewModelConfig {
				Type = typeof (BrowserViewModel),
				DefaultPresentationType = PhxNavigationPresentationType.Popup,
				Decks = new List<string> {
					"dialog_deck"
				}, 
				DeckPresented = false,
				DeckBackStack = true
			});

			// ELTERA LOGIN BROWSER
			navigationService.AddNavigableViewModel("eltera_browser", new PhxNavigableViewModelConfig
			{
                Type = typeof(ElteraLoginBrowserViewModel),
				DefaultPresentationType = PhxNavigationPresentationType.Popup,
				Decks = new List<string>
				{
					"dialog_deck"
				},
				DeckPresented = false,
				DeckBackStack = true
			});

			// INSTALLING
			navigationService.AddNavigableViewModel("installing", new PhxNavigableViewModelConfig
			{
				Type = typeof(LoadingViewModel),
				DefaultPresentationType = PhxNavigationPresentationType.Push,
				Decks = new List<string>
				{
					"dialog_deck"
				},
				DeckPresented = false,
				DeckBackStack = true
			});

			// FORCE UPDATE
			navigationService.AddNavigableViewModel ("force_update", new PhxNavigableViewModelConfig {
				Type = typeof(ForceUpdateViewModel),
				DefaultPresentationType = PhxNavigationPresentationType.Push,
				Decks = new List<string>
				{
					"dialog_deck"
				},
				DeckPresented = false,
				DeckBackStack = true
			});

			// INLINE PLAYER
			navigationService.AddNavigableViewModel ("player", new PhxNavigableViewModelConfig {
				Type = typeof(PlayerViewModel),
				DefaultPresentationType = PhxNavigationPresentationType.Push,

				Decks = new List<string> {
					"player_deck"
				},
				DeckPresented = false,
				DeckBackStack = false
			});

            // PIN POPUP
            navigationService.AddNavigableViewModel("pin", new PhxNavigableViewModelConfig
            {
                Type = typeof(PinViewModel),
                DefaultPresentationType = PhxNavigationPresentationType.Push,
                
                Decks = new List<string> {
                    "pin_deck"
                },
                DeckPresented = false,
				DeckBackStack = application.OS == OSEnvironment.iOS
            });

			// One presentation shared by the settings sub-screens from parental onward: Sheet on
			// phone, Modal on tablet, Inline on TV. A form factor that matches none of these keeps
			// NoPresentation.
			var appSettingPresentation = PhxNavigationPresentationType.NoPresentation;

			// We only hit this scenario if deck is not presented for settings
			if (application.DeviceFormFactor == FormFactor.Phone) {
				appSettingPresentation = PhxNavigationPresentationType.Sheet;
			}
			// If a deck is presented for settings, don't ever allow the child view models to push. These are sub screens of the parent
			// settings deck
			else if (application.DeviceFormFactor == FormFactor.Tablet) {
				appSettingPresentation = PhxNavigationPresentationType.Modal;
			}
			else if (application.DeviceFormFactor == FormFactor.TV) {
				appSettingPresentation = PhxNavigationPresentationType.Inline;
			}

			// The settings sub-screens below keep a deck back stack on every form factor except
			// TV.
			var backStackEnabled = application.DeviceFormFactor != FormFactor.TV;

			// PARENTAL
			navigationService.AddNavigableViewModel ("parental", new PhxNavigableViewModelConfig {
				Type = typeof (ParentalViewModel),
				DefaultPresentationType = appSettingPresentation,
				Decks = new List<string> {
					"main_deck"
				}, 
				DeckPresented = false,
				DeckBackStack = backStackEnabled
			});

			// MANAGE DEVICES
			navigationService.AddNavigableViewModel("manage_devices", new PhxNavigableViewModelConfig
            {
				Type = typeof(ManageDevicesViewModel),
				DefaultPresentationType = appSettingPresentation,
				Decks = new List<string>
				{
					"main_deck"
				},
				DeckPresented = false,
				DeckBackStack = backStackEnabled

			});

			// DATA_USAGE
			navigationService.AddNavigableViewModel("data_usage", new PhxNavigableViewModelConfig
            {
 				Type = typeof(DataUsageViewModel),
				DefaultPresentationType = appSettingPresentation,
				Decks = new List<string>
				{
					"main_deck"
				},
				DeckPresented = false,
				DeckBackStack = backStackEnabled

			});

			// PRIVACY
			navigationService.AddNavigableViewModel ("privacy", new PhxNavigableViewModelConfig {
				Type = typeof(PrivacyViewModel),
				DefaultPresentationType = appSettingPresentation,
				Decks = new List<string> {
					"main_deck"
				},
				DeckPresented = false,
				DeckBackStack = backStackEnabled
			});

			// FAQ
			navigationService.AddNavigableViewModel ("faq", new PhxNavigableViewModelConfig {
				Type = typeof(FAQViewModel),
				DefaultPresentationType = appSettingPresentation,
				Decks = new List<string> {
					"main_deck"
				}, 
				DeckPresented = false,
				DeckBackStack = backStackEnabled
			});

			// HELP FEEDBACK
			navigationService.AddNavigableViewModel("feedback", new PhxNavigableViewModelConfig
            {
                Type = typeof(FeedbackViewModel),
				DefaultPresentationType = appSettingPresentation,
				Decks = new List<string>
				{
					"main_deck"
				},
				DeckPresented = false,
				DeckBackStack = backStackEnabled
			});

			// TERMS & CONDITIONS
			navigationService.AddNavigableViewModel ("terms_conditions", new PhxNavigableViewModelConfig {
				Type = typeof(TermsConditionsViewModel),
				DefaultPresentationType = appSettingPresentation ,
				Decks = new List<string> {
					"main_deck"
				},
				DeckPresented = false,
				DeckBackStack = backStackEnabled

			});

			// PIN SETTINGS
			navigationService.AddNavigableViewModel("pin_settings", new PhxNavigableViewModelConfig
            {
                Type = typeof(PinSettingsViewModel),
				DefaultPresentationType = appSettingPresentation,
				Decks = new List<string>
				{
					"main_deck"
				},
				DeckPresented = false,
				DeckBackStack = backStackEnabled
			});

			// SYSTEM_SETTINGS
			navigationService.AddNavigableViewModel("system_settings", new PhxNavigableViewModelConfig
            {
                Type = typeof(SystemSettingsViewModel),
				DefaultPresentationType = appSettingPresentation,
				Decks = new List<string>
				{
					"main_deck"
				},
				DeckPresented = false,
				DeckBackStack = backStackEnabled
			});

			// SEARCH_SETTINGS
			navigationService.AddNavigableViewModel ("search_settings", new PhxNavigableViewModelConfig
            {
                Type = typeof(SearchSettingsViewModel),
				DefaultPresentationType = appSettingPresentation,
				Decks = new List<string>
				{
					"main_deck"
				},
				DeckPresented = false,
				DeckBackStack = backStackEnabled

			});
		}


        /// <summary>
        /// Keeps the base analytics setup and binds IAnalyticsService to AnalyticsService, which is
        /// constructed on first resolve.
        /// </summary>
        protected override void InitializeAnalytics()
        {
            base.InitializeAnalytics();

			Mvx.LazyConstructAndRegisterSingleton<IAnalyticsService, AnalyticsService>();
        }

        /// <summary>
        /// Entry check passed to the live screen's config. It returns at once with an incomplete
        /// TaskCompletionSource. A thread-pool task then refreshes the EPG and sets the result to
        /// EPGIsLoaded, or to false if the refresh throws. Callers have to wait on its Task rather
        /// than expect a result straight away.
        /// </summary>
        protected TaskCompletionSource<bool> LiveEntryCriteria(IPhxNavigationRequest request)
        {
            TaskCompletionSource<bool> epgLoaded = new TaskCompletionSource<bool>();

            // The service is resolved on the calling thread before the background work starts, so
            // a missing registration throws here rather than inside the task.
            var epgService = Mvx.Resolve<IEPGService>();

            // The refresh runs off the caller's thread. The task is neither awaited nor stored, so
            // the TaskCompletionSource is the only way its outcome is seen.
            Task.Run(async () =>
            {
                // If RefreshEPGAsync throws, the result is set to false so the returned task
                // still completes.
                try
                {
                    await epgService.RefreshEPGAsync();
                }
                catch
                {
                    epgLoaded.TrySetResult(false);
                    return;
                }

                // EPGIsLoaded is read only after the refresh finishes. A refresh that completes
                // without error but leaves no EPG loaded therefore still yields false.
                epgLoaded.TrySetResult(epgService.EPGIsLoaded);
            });

            return epgLoaded;
        }
    }
}
