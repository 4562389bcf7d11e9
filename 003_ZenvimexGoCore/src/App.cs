/*
 * Builds the application's whole setup at startup inside one Initialize override, which runs in a
 * fixed order: base setup, then service, endpoint, settings and authentication registrations in
 * the MvvmCross IoC container, then the flow factory, text formatters and value converters, then
 * the navigation map of decks, view models and flows, and last the app start and the remaining
 * runtime services. Registrations made with RegisterType give a new instance on every resolve,
 * while the singleton forms share one instance. Construct-now registrations and the early resolves
 * of IPlatformProperties and INavigationService need every dependency they use to be registered
 * above them, so moving a line up can break startup. The navigation section reads the device form
 * factor and OS to pick deck members, presentation styles and back-stack flags, so the same view
 * model ids behave differently on phone, tablet, TV, iOS and Android.
 */
using System;
using System.Collections.Generic;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;
using Phoenix.Core;
using Zenvimex.API;
using Zenvimex.API.Authentication;
using Zenvimex.Core;
using Zenvimex.Core.Authentication;
using ChromecastLibrary;

namespace Zenvimex.Go.Core
{
	/// <summary>
	/// App class containing initial start up for the Phoenix application
	/// </summary>
    public class App : ZenvimexApp
	{
		/// <summary>
		/// Calls base.Initialize, then registers this app's services, navigation map and start view
		/// model. Nothing here is guarded against running twice, and a second run would register
		/// everything again.
		/// </summary>
		public override void Initialize()
		{
			// The base setup runs first. In the MvvmCross IoC container a later registration for
			// the same interface replaces an earlier one, so any interface registered both by the
			// base and below resolves to the registration made here.
			base.Initialize ();
			// Registered as a type, so each resolve of the loader builds a new PhxViewModelLoader.
			Mvx.RegisterType<IMvxViewModelLoader, PhxViewModelLoader> ();

			// This one endpoint object is built and filled before registration, and every resolve
			// of IEndPoint then returns this same instance. Changing its Host or Path later
			// changes it for every holder.
			BaseEndPoint endPoint = new BaseEndPoint ();
			endPoint.Host = "api-test.example";
			endPoint.Path = "play-refresh-1/server/";

			Mvx.RegisterSingleton<IEndPoint> (endPoint);
			// The request adapter and the cache dispatcher are registered per resolve, so each
			// consumer gets its own instance rather than sharing state.
			Mvx.RegisterType<ISendRequestAdapter, OfflineUnsupportedSendRequestAdapter> ();
			Mvx.RegisterType<ICacheMessageDispatcher, PhxCacheNativeMessageDispatcher> ();

			// Lazy singletons are not built here. Each is constructed on its first resolve, so its
			// constructor dependencies only need to be registered by that time.
			Mvx.LazyConstructAndRegisterSingleton<IHttpClientFactory, BaseHttpClientFactory> ();
			Mvx.LazyConstructAndRegisterSingleton<ISizeImageLoader, ZenvimexUrlImageBuilder> ();
			Mvx.RegisterType<IMemoryStore, BaseMemoryStore>();
			// The factory lambda runs once, on the first resolve of
			// IContentDiscoveryImageEndpoint, and its result is kept as the singleton. Host and
			// Path are fixed inside it.
			Mvx.RegisterSingleton<IContentDiscoveryImageEndpoint> (() => {
				ZenvimexContentDiscoveryImageEndpoint endpoint = new ZenvimexContentDiscoveryImageEndpoint();
				endpoint.Host = "images1.resources.example";
				endpoint.Path = "/";
				return endpoint;
			});

			// Same pattern as the image endpoint: one instance, built on the first resolve, with
			// Host and Path set from the literals here.
			Mvx.RegisterSingleton<IContentDiscoveryEndpoint> (() => {
				ZenvimexContentDiscoveryEndpoint endpoint = new ZenvimexContentDiscoveryEndpoint();
				endpoint.Host = "discovery-prod.example/sd/";
				endpoint.Path = "zenvimex/";
				return endpoint;
			});

			// Registered as a type with a factory, so every resolve builds a new VersionInfo. Each
			// build also resolves IPlatformProperties and IApplicationProperties, which must be
			// registered before the first request for VersionInfo.
			Mvx.RegisterType(typeof(VersionInfo), () => 
				new VersionInfo(Mvx.Resolve<IPlatformProperties>(),
					Mvx.Resolve<IApplicationProperties>())
			);

			// Constructed right now rather than on first use, so every constructor dependency of
			// ZenvimexApplicationSettings must already be resolvable at this point in the
			// sequence.
			Mvx.ConstructAndRegisterSingleton<IApplicationSettings,ZenvimexApplicationSettings>();

			// The login and recent-search settings are lazy singletons. The recent-search one is
			// keyed by the closed generic IRecentSearchSettings<ISearchTerm>, so a resolve must
			// use exactly that type argument.
			Mvx.LazyConstructAndRegisterSingleton<IZenvimexLoginSettings,ZenvimexLoginSettings>();
			Mvx.LazyConstructAndRegisterSingleton<IRecentSearchSettings<ISearchTerm>, ZenvimexRecentSearchSettings>();

			// The authentication factory, both providers and the session are lazy singletons, so
			// all of them share one session instance once it is built.
			Mvx.LazyConstructAndRegisterSingleton<IZenvimexAuthenticationProviderFactory, ZenvimexAuthenticationProviderFactory>();
			Mvx.LazyConstructAndRegisterSingleton<IZenvimexGoAuthenticationProvider, ZenvimexGoAuthenticationProvider>();
			Mvx.LazyConstructAndRegisterSingleton<IElteraTBOXAuthenticationProvider, ZenvimexTBOXAuthenticationProvider>();
			Mvx.LazyConstructAndRegisterSingleton<IZenvimexAuthenticationSession, ZenvimexAuthenticationSession>();

			// Lazy singleton. The IAppHeadendService forward below resolves through this
			// registration, so whichever interface is resolved first triggers construction.
			Mvx.LazyConstructAndRegisterSingleton<IZenvimexAPIFactory, ZenvimexHeadendService>();
			// IAppHeadendService resolves to the same singleton as IZenvimexAPIFactory, so both
			// interfaces share one ZenvimexHeadendService.
			Mvx.RegisterSingleton<IAppHeadendService> (() => Mvx.Resolve<IZenvimexAPIFactory>());

		    // ZenvimexAPIService is constructed right away, so the headend service and endpoint it
		    // may depend on are registered before it.
		    Mvx.ConstructAndRegisterSingleton<IZenvimexAPIService, ZenvimexAPIService>();
		    // This forwards to the IZenvimexAPIService singleton, so IAPIService does not create a
		    // second instance.
		    Mvx.RegisterSingleton<IAPIService>(() => Mvx.Resolve<IZenvimexAPIService>());

		    // IZenvimexContentDiscoveryDataService is forwarded to this singleton, so both
		    // interfaces reach one ZenvimexContentDiscoveryAPIService.
		    Mvx.LazyConstructAndRegisterSingleton<IZenvimexContentDiscoveryAPIService, ZenvimexContentDiscoveryAPIService>();
		    Mvx.RegisterSingleton<IZenvimexContentDiscoveryDataService>(() => Mvx.Resolve<IZenvimexContentDiscoveryAPIService>());



			// The request cache and the playback session service are shared lazy singletons, so
			// state they hold persists across every view model that resolves them.
			Mvx.LazyConstructAndRegisterSingleton<IPhxViewModelRequestCache, PhxViewModelRequestCache> ();
			Mvx.LazyConstructAndRegisterSingleton<IPlaybackSessionService, PlaybackSessionService> ();

			// The EPG, IQ and content discovery config services are lazy, so none of them is
			// created until first resolved.
			Mvx.LazyConstructAndRegisterSingleton<IEPGService, ZenvimexEPGService> ();

		    Mvx.LazyConstructAndRegisterSingleton<IZenvimexIQService, ZenvimexIQService>();
		    Mvx.LazyConstructAndRegisterSingleton<IZenvimexContentDiscoveryConfig, GoContentDiscoveryConfig>();

			// The flow factory is built once, on the first resolve. FillFlowFactory runs before
			// the app-specific RegisterFlowWorker calls, and each worker is keyed by its
			// REGISTER_ID string, which is how flow nodes later in Initialize find their worker.
			Mvx.RegisterSingleton<IFlowFactory>(()=>
				{
					IFlowFactory factory = new BaseFlowFactory ();
					FillFlowFactory(factory);
					factory.RegisterFlowWorker<IParentalFlow,ParentalFlowWorker>(ParentalFlowWorker.REGISTER_ID);
					factory.RegisterFlowWorker<IExitFlowWorker,ExitFlowWorker>(ExitFlowWorker.REGISTER_ID);
					factory.RegisterFlowWorker<INativeLoginFlowWorker,NativeLoginFlowWorker>(NativeLoginFlowWorker.REGISTER_ID);
					factory.RegisterFlowWorker<IBrowserLoginFlowWorker,BrowserLoginFlowWorker>(BrowserLoginFlowWorker.REGISTER_ID);
					// MediaFlowWorker is the only worker in this list registered with
					// RegisterFlowWorkerSingleton. The rest use RegisterFlowWorker.
					factory.RegisterFlowWorkerSingleton<IMediaFlowWorker,MediaFlowWorker>(MediaFlowWorker.REGISTER_ID);
					factory.RegisterFlowWorker<IAuthFlowWorker,AuthFlowWorker>(AuthFlowWorker.REGISTER_ID);
					factory.RegisterFlowWorker<IPinFlowWorker,PinFlowWorker>(PinFlowWorker.REGISTER_ID);
					factory.RegisterFlowWorker<IProviderFlowWorker,ProviderFlowWorker>(ProviderFlowWorker.REGISTER_ID);
					factory.RegisterFlowWorker<ILogoutFlowWorker,LogoutFlowWorker>(LogoutFlowWorker.REGISTER_ID);
					factory.RegisterFlowWorker<IDeviceReplaceFlowWorker,DeviceReplaceFlowWorker>(DeviceReplaceFlowWorker.REGISTER_ID);
					factory.RegisterFlowWorker<IPromptFlowWorker,PromptFlowWorker>(PromptFlowWorker.REGISTER_ID);
					factory.RegisterFlowWorker<IAppSetupFlowWorker,AppSetupFlowWorker>(AppSetupFlowWorker.REGISTER_ID);
					// This worker is registered under its own REGISTER_ID, in the same way as the
					// workers around it.
					factory.RegisterFlowWorker<IOfflineFlowWorker,OfflineFlowWorker>(OfflineFlowWorker.REGISTER_ID);
					// The key is EntitlementFlowWorker.REGISTER_ID, but the implementation bound
					// to it is GoEntitlementFlowWorker, so lookups by the entitlement id get the
					// Go variant.
					factory.RegisterFlowWorker<IEntitlementFlowWorker,GoEntitlementFlowWorker>(EntitlementFlowWorker.REGISTER_ID);
					factory.RegisterFlowWorker<IZenvimexIQFlowWorker,ZenvimexIQFlowWorker>(ZenvimexIQFlowWorker.REGISTER_ID);
					factory.RegisterFlowWorker<IExternalBrowserFlowWorker,ExternalBrowserFlowWorker>(ExternalBrowserFlowWorker.REGISTER_ID);
					factory.RegisterFlowWorker<IResetViewStackFlowWorker,ResetViewStackFlowWorker>(ResetViewStackFlowWorker.REGISTER_ID);
					factory.RegisterFlowWorker<IGatedFlowWorker,GatedFlowWorker>(GatedFlowWorker.REGISTER_ID);
					return factory;
				});

			// The copy setter is built per resolve. The formatted text factory below is one shared
			// instance holding the asset and date-time formatters under their REGISTER_ID keys.
			Mvx.RegisterType<IAppCopySetter,AppCopySetter>();
			Mvx.RegisterSingleton<IFormattedTextFactory> (() => {
				IFormattedTextFactory factory = new PhxFormattedTextFactory ();
				factory.RegisterFormatter(new AssetTextFormatter(), AssetTextFormatter.REGISTER_ID);
                factory.RegisterFormatter(new DateTimeTextFormatter(), DateTimeTextFormatter.REGISTER_ID);
				return factory;
			});
			// Registered under the closed converter interface from a list of search terms to
			// selections, so bindings resolving that exact generic pair get this one converter.
			// All three fragments use size 16.
			Mvx.RegisterSingleton<IMvxValueConverter<IList<ISearchTerm>,List<Selection<ISearchTerm>>>> (() => {
				FragmentDefinition normalFragment = new FragmentDefinition()
					.WithFontColor(Color.White)
                    .WithFont("ProximaNova-Light")
                    .WithFontSize(16f);
				FragmentDefinition boldedFragment = new FragmentDefinition()
					.WithFontColor(Color.White)
                    .WithFont("ProximaNova-Bold")
                    .WithFontSize(16f);
				FragmentDefinition searchHintFragment = new FragmentDefinition()
					.WithFontColor(Color.Gray)
                    .WithFont("ProximaNova-Light")
                    .WithFontSize(16f);

				// The constructor receives normal, hint, then bold, which is not the order the
				// fragments are declared in. Keep this argument order when editing, because hint
				// is the gray fragment and bold is the white bold one.
				return new SearchTermsToSelectionsConverter(normalFragment, searchHintFragment, boldedFragment);
			});
            
			// The carousel title converter gets a small and a big fragment. Neither sets a font
			// size, unlike the search fragments above, so size comes from elsewhere.
			Mvx.RegisterSingleton<IMvxValueConverter<IList<string>,IFormattedText>> (() => {
				FragmentDefinition smallTitleFragment = new FragmentDefinition()
					.WithFontColor(GoThemeConstants.LightGreyTileText)
                    .WithFont("ProximaNovaSoft-Regular");
				FragmentDefinition bigTitleFragment = new FragmentDefinition()
					.WithFontColor(GoThemeConstants.GreyTileText)
                    .WithFont("ProximaNovaSoft-Semibold");
				return new CarouselTileTitleConverter(smallTitleFragment, bigTitleFragment);
			});



			// Registered as a type, so each resolve gives a new
			// SearchResultsToSectionedSearchConverter. The navigation service, selector and cache
			// below are lazy singletons, while the synopsis navigation factory is per resolve.
			Mvx.RegisterType<IMvxValueConverter<IEnumerable<AssetBase>,List<SearchSection>>, SearchResultsToSectionedSearchConverter>();
			Mvx.LazyConstructAndRegisterSingleton<INavigationService, NavigationService> ();
			Mvx.LazyConstructAndRegisterSingleton<IPhxNavigationSelector, PhxNavigationSelector> ();
            Mvx.RegisterType<ISynopsisNavigationFactory, BaseSynopsisNavigationFactory>();
			Mvx.LazyConstructAndRegisterSingleton<IPhxNavigationCache, PhxNavigationCache>();
			//            // Nav nodes
			IPlatformProperties platformProperties = Mvx.Resolve<IPlatformProperties> ();
			// Resolving INavigationService here forces its lazy singleton to be built now, so
			// everything it depends on must already be registered above. IPlatformProperties is
			// read throughout the rest of Initialize to choose deck contents and presentation
			// styles.
			INavigationService navigationService = Mvx.Resolve<INavigationService> ();

			// Non-phone devices get only the Home, Live and Anytime ids in main_deck. Phones get
			// those three plus the settings-area screens and the FAQViewModel.NAVIGATION_KEY
			// entry, twelve ids in all, which matches the phone case below where Settings uses
			// main_deck.
			navigationService.AddNavigableDeck ("main_deck", new NavigableDeck () {
				Name = "main_deck",
				Target = "main",
				Children = platformProperties.DeviceFormFactor != FormFactor.Phone ?
					new List<string> () {HomeViewModel.REGISTER_ID, LiveViewModel.REGISTER_ID, AnytimeViewModel.REGISTER_ID } :
                    platformProperties.OS != OSEnvironment.Android ?
					new List<string> () {HomeViewModel.REGISTER_ID, LiveViewModel.REGISTER_ID, AnytimeViewModel.REGISTER_ID, SettingsViewModel.REGISTER_ID, ParentalViewModel.REGISTER_ID, ManageDevicesViewModel.REGISTER_ID, DataUsageViewModel.REGISTER_ID, PrivacyViewModel.REGISTER_ID, FAQViewModel.REGISTER_ID, FeedbackViewModel.REGISTER_ID, TermsConditionsViewModel.REGISTER_ID, FAQViewModel.NAVIGATION_KEY} : //FAQViewModel.REGISTER_ID is ambiguous
					new List<string> () {HomeViewModel.REGISTER_ID, LiveViewModel.REGISTER_ID, AnytimeViewModel.REGISTER_ID, SettingsViewModel.REGISTER_ID, ParentalViewModel.REGISTER_ID, ManageDevicesViewModel.REGISTER_ID, DataUsageViewModel.REGISTER_ID, PrivacyViewModel.REGISTER_ID, FAQViewModel.REGISTER_ID, FeedbackViewModel.REGISTER_ID, TermsConditionsViewModel.REGISTER_ID, FAQViewModel.NAVIGATION_KEY} //FAQViewModel.REGISTER_ID is ambiguous
			});
			// collection_deck and synopsis_deck each hold a single view model id.
			navigationService.AddNavigableDeck ("collection_deck", new NavigableDeck () {
				Name = "collection_deck",
				Children = new List<string> () {
					CollectionViewModel.REGISTER_ID
				}
			});
			navigationService.AddNavigableDeck ("synopsis_deck", new NavigableDeck () {
				Name = "synopsis_deck",
				Children = new List<string> () {
					SynopsisViewModel.REGISTER_ID
				}
			});
			navigationService.AddNavigableDeck ("kids_deck", new NavigableDeck () {
				Name = "kids_deck",
				Children = platformProperties.OS != OSEnvironment.Android && platformProperties.DeviceFormFactor!= FormFactor.TV ?
					new List<string> () {KidsViewModel.REGISTER_ID } :
					new List<string> () {KidsViewModel.REGISTER_ID }
			});
			navigationService.AddNavigableDeck ("search_deck", new NavigableDeck () {
				Name = "search_deck",
				Children = platformProperties.OS != OSEnvironment.Android && platformProperties.DeviceFormFactor != FormFactor.TV ?
					new List<string> () {SearchViewModel.REGISTER_ID } :
					new List<string> () {SearchViewModel.REGISTER_ID }
			});
			// Dialog screens share dialog_deck. Most of the view models registered below with
			// "dialog_deck" use the Modal presentation.
			navigationService.AddNavigableDeck ("dialog_deck", new NavigableDeck () {
				Name = "dialog_deck",
				Children = new List<string> () {
					ProviderViewModel.REGISTER_ID,
					LoginViewModel.REGISTER_ID,
					DeviceReplaceViewModel.REGISTER_ID,
					PromptViewModel.REGISTER_ID,
					ProviderInfoViewModel.REGISTER_ID,
					CollectionViewModel.REGISTER_ID,
					ElteraLoginBrowserViewModel.REGISTER_ID,
					BrowserViewModel.REGISTER_ID,
					OfflineViewModel.REGISTER_ID,
					MarketingViewModel.REGISTER_ID
				}
			});
			// settings_deck is the deck Settings uses on non-phone devices (see settingsDeck
			// below). On phones, Settings lives in main_deck instead.
			navigationService.AddNavigableDeck ("settings_deck", new NavigableDeck () {
				Name = "settings_deck",
				Children = new List<string> () {
					SettingsViewModel.REGISTER_ID,
					ParentalViewModel.REGISTER_ID,
					ManageDevicesViewModel.REGISTER_ID,
					DataUsageViewModel.REGISTER_ID,
					PrivacyViewModel.REGISTER_ID,
					FAQViewModel.REGISTER_ID,
					FeedbackViewModel.REGISTER_ID,
					TermsConditionsViewModel.REGISTER_ID
				}
			});
			// The player and the PIN screen each get a deck of their own.
			navigationService.AddNavigableDeck ("player_deck", new NavigableDeck () {
				Name = "player_deck",
				Children = new List<string> () {
					GoPlayerViewModel.REGISTER_ID
				}
			});
			navigationService.AddNavigableDeck ("pin_deck", new NavigableDeck () {
				Name = "pin_deck",
				Children = new List<string> () {
					PinViewModel.REGISTER_ID
				}
			});

			//			// VM nodes
			navigationService.AddNavigableViewModel (MainViewModel.REGISTER_ID, new NavigableViewModel () {
				Type = typeof(MainViewModel),
				DefaultPresentationType = NavigationPresentationType.Root,
				Decks = new List<string> () {
					"main_deck",
				},
				DeckPresented = false,
				DeckBackStack = false
			});
			// Home, Live and Anytime are Tab view models in main_deck with DeckPresented and
			// DeckBackStack both false. MainViewModel, registered just above, is the Root of that
			// deck.
			navigationService.AddNavigableViewModel (HomeViewModel.REGISTER_ID, new NavigableViewModel () {
				Type = typeof(HomeViewModel),
				DefaultPresentationType = NavigationPresentationType.Tab,
				Decks = new List<string> () {
					"main_deck",
				},
				DeckPresented = false,
				DeckBackStack = false
			});
			// Live also declares "player" as an embeddable view model, which none of the other
			// tabs do.
			navigationService.AddNavigableViewModel (LiveViewModel.REGISTER_ID, new NavigableViewModel () {
				Type = typeof(LiveViewModel),
				DefaultPresentationType = NavigationPresentationType.Tab,
				Decks = new List<string> () {
					"main_deck",
				},
				DeckPresented = false,
				DeckBackStack = false,
				EmbeddableViewModels = new List<string> () {
					"player"
				}
			});
			navigationService.AddNavigableViewModel (AnytimeViewModel.REGISTER_ID, new NavigableViewModel () {
				Type = typeof(AnytimeViewModel),
				DefaultPresentationType = NavigationPresentationType.Tab,
				Decks = new List<string> () {
					"main_deck",
				},
				DeckPresented = false,
				DeckBackStack = false
			});
			// FAQViewModel is also registered under a second key, FAQViewModel.NAVIGATION_KEY, as
			// a main_deck Tab. Its REGISTER_ID entry further down uses metaDataPresentationType
			// instead. The key used to navigate chooses which behaviour applies.
			navigationService.AddNavigableViewModel (FAQViewModel.NAVIGATION_KEY, new NavigableViewModel () {
				Type = typeof(FAQViewModel),
				DefaultPresentationType = NavigationPresentationType.Tab,
				Decks = new List<string> () {
					"main_deck",
				},
				DeckPresented = false,
				DeckBackStack = false
			});
			// The default is SlideFromBottomMenu, and only iOS overrides it. For example, an iOS
			// phone gets Menu, an iOS tablet gets MenuNoSlide, and an Android phone or any TV
			// keeps SlideFromBottomMenu.
			NavigationPresentationType kidsPresentationType = NavigationPresentationType.SlideFromBottomMenu;
			if (platformProperties.DeviceFormFactor == FormFactor.Phone && platformProperties.OS == OSEnvironment.iOS) {
				kidsPresentationType = NavigationPresentationType.Menu;
			} else if (platformProperties.DeviceFormFactor == FormFactor.Tablet && platformProperties.OS == OSEnvironment.iOS) {
				kidsPresentationType = NavigationPresentationType.MenuNoSlide;
			}
			// Kids is one of the view models here marked DeckPresented true, together with Search
			// and, on most devices, Synopsis.
			navigationService.AddNavigableViewModel (KidsViewModel.REGISTER_ID, new NavigableViewModel () {
				Type = typeof(KidsViewModel),
				DefaultPresentationType = kidsPresentationType,
				Decks = new List<string> () {
					"kids_deck",
				},
                DeckPresented = true,
                DeckBackStack = false
			});
			// Search repeats the kids rule exactly: iOS phone gives Menu, iOS tablet gives
			// MenuNoSlide, and everything else gives SlideFromBottomMenu.
			NavigationPresentationType searchPresentationType = NavigationPresentationType.SlideFromBottomMenu;
			if (platformProperties.DeviceFormFactor == FormFactor.Phone && platformProperties.OS == OSEnvironment.iOS) {
				searchPresentationType = NavigationPresentationType.Menu;
			} else if (platformProperties.DeviceFormFactor == FormFactor.Tablet && platformProperties.OS == OSEnvironment.iOS) {
				searchPresentationType = NavigationPresentationType.MenuNoSlide;
			}
			navigationService.AddNavigableViewModel (SearchViewModel.REGISTER_ID, new NavigableViewModel () {
				Type = typeof(SearchViewModel),
				DefaultPresentationType = searchPresentationType,
				Decks = new List<string> () {
					"search_deck",
				},
				DeckPresented = true,
				DeckBackStack = false
			});

			// On phones, Settings is a Tab in main_deck, matching the phone children list of
			// main_deck. Other form factors present it as a Menu from settings_deck.
			NavigationPresentationType settingsPresentationType = platformProperties.DeviceFormFactor == FormFactor.Phone ? NavigationPresentationType.Tab : NavigationPresentationType.Menu;
			String settingsDeck = platformProperties.DeviceFormFactor == FormFactor.Phone ? "main_deck" : "settings_deck";
			// DeckBackStack is true only for an Android tablet. For example, an Android phone
			// gives false, because both conditions must hold.
			navigationService.AddNavigableViewModel (SettingsViewModel.REGISTER_ID, new NavigableViewModel () {
				Type = typeof(SettingsViewModel),
				DefaultPresentationType = settingsPresentationType,
				Decks = new List<string> () {
					settingsDeck
				},
                DeckPresented = false,
                DeckBackStack = (platformProperties.OS == OSEnvironment.Android) && (platformProperties.DeviceFormFactor == FormFactor.Tablet)
			});
			// The presentation style and the concrete type both depend on form factor. Phones use
			// SlideFromRight with SynopsisDeckViewModel, and others use Menu with
			// SynopsisViewModel. Either way the entry is keyed by SynopsisViewModel.REGISTER_ID.
			NavigationPresentationType synopsisPresentationType = platformProperties.DeviceFormFactor == FormFactor.Phone ? NavigationPresentationType.SlideFromRight : NavigationPresentationType.Menu;
			Type synopsisViewModelType = typeof(SynopsisViewModel);
			if (platformProperties.DeviceFormFactor == FormFactor.Phone) {
				synopsisViewModelType = typeof(SynopsisDeckViewModel);
			}
			// DeckPresented is false only on an Android phone. For an iOS phone the first test
			// (not Android) is already true, and for an Android tablet the second test (not a
			// phone) is true.
			navigationService.AddNavigableViewModel (SynopsisViewModel.REGISTER_ID, new NavigableViewModel () {
				Type = synopsisViewModelType,
				DefaultPresentationType = synopsisPresentationType,
				Decks = platformProperties.OS != OSEnvironment.Android && platformProperties.DeviceFormFactor == FormFactor.TV ?
					new List<string> () {
					"synopsis_deck"
					} :
					new List<string> () {
					"synopsis_deck"
				},
				DeckPresented = platformProperties.OS != OSEnvironment.Android || platformProperties.DeviceFormFactor != FormFactor.Phone,
				DeckBackStack = true
			});

			// Provider, provider info and push message screens are Modal in dialog_deck with
			// DeckBackStack true, the pattern most dialog entries below follow.
			navigationService.AddNavigableViewModel (ProviderViewModel.REGISTER_ID, new NavigableViewModel () {
				Type = typeof(ProviderViewModel),
				DefaultPresentationType = NavigationPresentationType.Modal,
				Decks = new List<string> () {
					"dialog_deck"
				},
				DeckPresented = false,
				DeckBackStack = true
			});
			navigationService.AddNavigableViewModel (ProviderInfoViewModel.REGISTER_ID, new NavigableViewModel () {
				Type = typeof(ProviderInfoViewModel),
				DefaultPresentationType = NavigationPresentationType.Modal,
				Decks = new List<string> () {
					"dialog_deck"
				},
				DeckPresented = false,
				DeckBackStack = true
			});
			navigationService.AddNavigableViewModel (PushMessageViewModel.REGISTER_ID, new NavigableViewModel () {
				Type = typeof(PushMessageViewModel),
				DefaultPresentationType = NavigationPresentationType.Modal,
				Decks = new List<string> () {
					"dialog_deck"
				},
				DeckPresented = false,
				DeckBackStack = true
			});
			// TV devices slide the login screen up from the bottom, while phones and tablets show
			// it as a Modal.
			NavigationPresentationType loginPresentationType = platformProperties.DeviceFormFactor == FormFactor.TV ? NavigationPresentationType.SlideFromBottomMenu : NavigationPresentationType.Modal;
			navigationService.AddNavigableViewModel (LoginViewModel.REGISTER_ID, new NavigableViewModel () {
				Type = typeof(LoginViewModel),
				DefaultPresentationType = loginPresentationType,
				Decks = new List<string> () {
					"dialog_deck"
				},
				DeckPresented = false,
				DeckBackStack = true
			});
			navigationService.AddNavigableViewModel (DeviceReplaceViewModel.REGISTER_ID, new NavigableViewModel () {
				Type = typeof(DeviceReplaceViewModel),
				DefaultPresentationType = NavigationPresentationType.Modal,
				Decks = new List<string> () {
					"dialog_deck"
				},
				DeckPresented = false,
				DeckBackStack = true
			});
			// The nested conditional gives Menu on an iOS phone, MenuNoSlide on any other iOS
			// device, and SlideFromBottomMenu elsewhere. This differs from the kids rule: an iOS
			// TV gets MenuNoSlide here but SlideFromBottomMenu for Kids.
			navigationService.AddNavigableViewModel (CollectionViewModel.REGISTER_ID, new NavigableViewModel () {
				Type = typeof(CollectionViewModel),
				DefaultPresentationType = platformProperties.OS == OSEnvironment.iOS ? platformProperties.DeviceFormFactor == FormFactor.Phone ? NavigationPresentationType.Menu : NavigationPresentationType.MenuNoSlide : NavigationPresentationType.SlideFromBottomMenu,
				Decks = new List<string> () {
					"collection_deck"
				},
                DeckPresented = false,
				DeckBackStack = false
			});
			// Prompt, offline, marketing and both browser screens repeat the Modal, dialog_deck,
			// back-stack pattern.
			navigationService.AddNavigableViewModel (PromptViewModel.REGISTER_ID, new NavigableViewModel () {
				Type = typeof(PromptViewModel),
				DefaultPresentationType = NavigationPresentationType.Modal,
				Decks = new List<string> () {
					"dialog_deck"
				},
				DeckPresented = false,
				DeckBackStack = true
			});
			navigationService.AddNavigableViewModel (OfflineViewModel.REGISTER_ID, new NavigableViewModel () {
				Type = typeof(OfflineViewModel),
				DefaultPresentationType = NavigationPresentationType.Modal,
				Decks = new List<string> () {
					"dialog_deck"
				},
				DeckPresented = false,
				DeckBackStack = true
			});
			navigationService.AddNavigableViewModel (MarketingViewModel.REGISTER_ID, new NavigableViewModel () {
				Type = typeof(MarketingViewModel),
				DefaultPresentationType = NavigationPresentationType.Modal,
				Decks = new List<string> () {
					"dialog_deck"
				},
				DeckPresented = false,
				DeckBackStack = true
			});
			navigationService.AddNavigableViewModel (BrowserViewModel.REGISTER_ID, new NavigableViewModel () {
				Type = typeof(BrowserViewModel),
				DefaultPresentationType = NavigationPresentationType.Modal,
				Decks = new List<string>() {
					"dialog_deck"
				},
				DeckPresented = false,
				DeckBackStack = true
			});
			navigationService.AddNavigableViewModel (ElteraLoginBrowserViewModel.REGISTER_ID, new NavigableViewModel () {
				Type = typeof(ElteraLoginBrowserViewModel),
				DefaultPresentationType = NavigationPresentationType.Modal,
				Decks = new List<string>() {
					"dialog_deck"
				},
				DeckPresented = false,
				DeckBackStack = true
			});
			// The player slides from the bottom in its own deck, with no deck back stack.
			navigationService.AddNavigableViewModel(GoPlayerViewModel.REGISTER_ID, new NavigableViewModel()
			{
				Type = typeof(GoPlayerViewModel),
				DefaultPresentationType = NavigationPresentationType.SlideFromBottomMenu,
				Decks = new List<string>() {
					"player_deck"
				},
				DeckPresented = false,
				DeckBackStack = false
			});
			// The PIN screen keeps a deck back stack only on Android.
			navigationService.AddNavigableViewModel(PinViewModel.REGISTER_ID, new NavigableViewModel () 
			{
				Type = typeof(PinViewModel),
				DefaultPresentationType = NavigationPresentationType.SlideFromBottomMenu,
				Decks = new List<string>() {
					"pin_deck"
				},
				DeckPresented = false,
				DeckBackStack = platformProperties.OS == OSEnvironment.Android
			});
			// One style is shared by the seven settings-area screens below: Push on phones and
			// Menu elsewhere. All seven sit in main_deck with DeckBackStack true.
			NavigationPresentationType metaDataPresentationType = platformProperties.DeviceFormFactor == FormFactor.Phone ? NavigationPresentationType.Push : NavigationPresentationType.Menu;

			// Parental, ManageDevices, DataUsage, Privacy, FAQ, Feedback and TermsConditions
			// differ only in key and type.
			navigationService.AddNavigableViewModel (ParentalViewModel.REGISTER_ID, new NavigableViewModel () {
				Type = typeof(ParentalViewModel),
				DefaultPresentationType = metaDataPresentationType,
				Decks = new List<string> () {
					"main_deck"
				},
				DeckPresented = false,
				DeckBackStack = true
			});
			navigationService.AddNavigableViewModel (ManageDevicesViewModel.REGISTER_ID, new NavigableViewModel () {
				Type = typeof(ManageDevicesViewModel),
				DefaultPresentationType = metaDataPresentationType,
				Decks = new List<string> () {
					"main_deck"
				},
				DeckPresented = false,
				DeckBackStack = true
			});
			navigationService.AddNavigableViewModel (DataUsageViewModel.REGISTER_ID, new NavigableViewModel () {
				Type = typeof(DataUsageViewModel),
				DefaultPresentationType = metaDataPresentationType,
				Decks = new List<string> () {
					"main_deck"
				},
				DeckPresented = false,
				DeckBackStack = true
			});
			navigationService.AddNavigableViewModel (PrivacyViewModel.REGISTER_ID, new NavigableViewModel () {
				Type = typeof(PrivacyViewModel),
				DefaultPresentationType = metaDataPresentationType,
				Decks = new List<string> () {
					"main_deck"
				},
				DeckPresented = false,
				DeckBackStack = true
			});
			navigationService.AddNavigableViewModel (FAQViewModel.REGISTER_ID, new NavigableViewModel () {
				Type = typeof(FAQViewModel),
				DefaultPresentationType = metaDataPresentationType,
				Decks = new List<string> () {
					"main_deck"
				},
				DeckPresented = false,
				DeckBackStack = true
			});
			navigationService.AddNavigableViewModel (FeedbackViewModel.REGISTER_ID, new NavigableViewModel () {
				Type = typeof(FeedbackViewModel),
				DefaultPresentationType = metaDataPresentationType,
				Decks = new List<string> () {
					"main_deck"
				},
				DeckPresented = false,
				DeckBackStack = true
			});
			navigationService.AddNavigableViewModel (TermsConditionsViewModel.REGISTER_ID, new NavigableViewModel () {
				Type = typeof(TermsConditionsViewModel),
				DefaultPresentationType = metaDataPresentationType,
				Decks = new List<string> () {
					"main_deck"
				},
				DeckPresented = false,
				DeckBackStack = true
			});

			//			// Flow nodes
			navigationService.AddNavigableFlow (PhoenixApp.AuthFlowId, new NavigableFlow () {
				FlowWorkerType = AuthFlowWorker.REGISTER_ID
			});
			// Each flow node maps a flow id to the REGISTER_ID of a worker. The auth, logout, PIN,
			// parental, media and external browser worker ids used by the flow nodes are all
			// registered in the flow factory above.
			navigationService.AddNavigableFlow (PhoenixApp.LogoutFlowId, new NavigableFlow () {
				FlowWorkerType = LogoutFlowWorker.REGISTER_ID
			});
			navigationService.AddNavigableFlow (PhoenixApp.PinFlowId, new NavigableFlow () {
				FlowWorkerType = PinFlowWorker.REGISTER_ID
			});
			navigationService.AddNavigableFlow (PhoenixApp.ParentalFlow, new NavigableFlow () {
				FlowWorkerType = ParentalFlowWorker.REGISTER_ID
			});
			navigationService.AddNavigableFlow (PhoenixApp.MediaFlow, new NavigableFlow () {
				FlowWorkerType = MediaFlowWorker.REGISTER_ID
			});
			// This flow id is a string literal rather than a PhoenixApp constant, so a caller must
			// use the same literal to reach it.
			navigationService.AddNavigableFlow ("externalUrl_flow", new NavigableFlow () {
				FlowWorkerType = ExternalBrowserFlowWorker.REGISTER_ID
			});

            //We should use this for all apps that need application wide event handling
			Mvx.ConstructAndRegisterSingleton<IApplicationLifecycleManager,ZenvimexApplicationLifecycleManager>();
			// The base stack is set only after every deck and view model above has been added, and
			// it points the "://main" route at MainViewModel, the Root registered earlier.
			navigationService.SetBaseNavigationStack ("://main", typeof(MainViewModel));
			// Sets MainViewModel as the MvvmCross app start. The watch list service on the next
			// line is constructed immediately, so its dependencies must already be registered by
			// then.
			RegisterAppStart<MainViewModel> ();
			Mvx.ConstructAndRegisterSingleton<IWatchListService,ZenvimexLocalWatchlistService>();
			//			// Analytics
			Mvx.LazyConstructAndRegisterSingleton<IAnalyticsService,AnalyticsService>();
			// Each resolve builds a new analytics message builder, while the analytics service
			// above is one lazy singleton.
			Mvx.RegisterType<IAnalyticsMessageBuilder,ZenvimexAnalyticsMessageBuilder>();
			// 			// Dispatch
			Mvx.RegisterSingleton<IPhxBackgroundThreadDispatcher> (() => {
				// The background dispatcher factory runs once, on first resolve, and asks the
				// MvvmCross main-thread dispatcher to run SetMainThreadContext. The dispatcher
				// object is returned right after the request is made.
				IMvxMainThreadDispatcher mvxDispatcher = Mvx.Resolve<IMvxMainThreadDispatcher>();
				IPhxBackgroundThreadDispatcher dispatcher = new PhxBackgroundThreadDispatcher ();
				// Needs to be called from main thread as this resolution may occur via a thread other than
				// the main.
				mvxDispatcher.RequestMainThreadAction (() => dispatcher.SetMainThreadContext());
				return dispatcher;
			});

			// The image loader and the sound effect player are built now as shared singletons. The
			// sound effect resolver is per resolve.
			Mvx.ConstructAndRegisterSingleton<IPhxImageLoader,PhxImageLoader> ();
			Mvx.RegisterType<IPhxSoundEffectResolver, PhxSoundEffectResolver> ();
			Mvx.ConstructAndRegisterSingleton<IPhxSoundEffectPlayer, PhxSoundEffectPlayer> ();

			// The session and watch list consumers are registered per resolve, so each resolve
			// creates a separate consumer.
			Mvx.RegisterType<IOzTamSesssionConsumer, OzTamSessionConsumer> ();
			Mvx.RegisterType<IDeviceManagementSessionController, DeviceManagementSessionConsumer> ();
			Mvx.RegisterType<IPlayerAnalyticsSessionConsumer,PlayerAnalyticsSessionConsumer> ();
			Mvx.RegisterType<IWatchListConsumer,WatchListConsumer> ();
		    Mvx.RegisterType<IDiscoConsumer, DiscoConsumer>();

		    // The application error flow worker is a lazy singleton, created on its first resolve
		    // and shared after that.
		    Mvx.LazyConstructAndRegisterSingleton<IApplicationErrorFlowWorker,ApplicationErrorFlowWorker>();
		}
	}
}
