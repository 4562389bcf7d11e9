/*
 * Configures the Android side of an MvvmCross app at startup: logging, navigation, the assemblies
 * searched for views and converters, fragment presentation, dependency registrations and custom
 * bindings. MvvmCross calls these overrides during its setup sequence. InitializeIoC fills the
 * container with platform services. The presenter setup then reads IPlatformProperties from the
 * container to choose phone or tablet presentation rules. InitializeLastChance adds services that
 * depend on earlier registrations, such as the player factory. Several objects are registered
 * under two interfaces so that both resolve to one shared instance.
 */
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Zenvimex.Core;
using Zenvimex.Core.ViewModels;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Droid.Platform;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Droid.Views;
using MvvmCross.Droid.Views.Attributes;
using MvvmCross.Plugins.Messenger;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using MvvmCross.Platform.Logging;
using MvvmCross.Platform.Platform;
using Phoenix.Core;
using Phoenix.Core.Security;
using Phoenix.Core.Storage;
using Phoenix.Platform.Droid;
using Phoenix.Platform.Shared;
using SQLite.Net.Interop;
using SQLite.Net.Platform.XamarinAndroid;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using OBSAFEN.Core;
using OBSAFEN.Droid;

namespace Zenvimex.Go.Core.Droid
{
    /// <summary>
    /// Abstract base for the app's Android setup, so a concrete subclass must be supplied for
    /// MvvmCross to instantiate; every hook here is virtual or an override that such a subclass can
    /// extend.
    /// </summary>
    public abstract class ZenvimexDroidSetup : MvxAndroidSetup
    {
        public ZenvimexDroidSetup(Context applicationContext) : base(applicationContext)
        {
        }

        // Use release logging and tracing
        protected override IMvxLogProvider CreateLogProvider()
        {
            return new PhxReleaseLogProvider();
        }

        protected override IMvxTrace CreateDebugTrace()
        {
            return new ReleaseTrace();
        }

        /// <summary>
        /// Left empty, so this override loads no navigation routes at this stage.
        /// </summary>
        protected override void LoadNavigationServiceRoutes() { }

        /// <summary>
        /// Builds the view-model loader, then the navigation service on top of it. The loader is
        /// registered first so it can be resolved as soon as navigation exists.
        /// </summary>
        protected override IMvxNavigationService InitializeNavigationService(IMvxViewModelLocatorCollection collection)
        {
            IMvxViewModelLoader viewModelLoader = CreateViewModelLoader(collection);
            Mvx.RegisterSingleton<IMvxViewModelLoader>(viewModelLoader);

            // The null first argument is passed straight through to PhxNavigationService; only the
            // loader comes from this setup.
            var navigationService = new PhxNavigationService(null, viewModelLoader);

            // The one navigation service instance is registered under both the MvvmCross interface
            // and the Phx interface, so either lookup returns the same object.
            Mvx.RegisterSingleton<IMvxNavigationService>(navigationService);
            Mvx.RegisterSingleton<IPhxNavigationService>(navigationService);

            return navigationService;
        }

        /// <summary>
        /// Supplies the Phx loader that InitializeNavigationService registers and hands to the
        /// navigation service.
        /// </summary>
        protected override IMvxViewModelLoader CreateViewModelLoader(IMvxViewModelLocatorCollection collection)
        {
            return new PhxViewModelLoader(collection);
        }

        /// <summary>
        /// Takes the base list of view assemblies and appends assemblies holding RecyclerView,
        /// MvxRecyclerView, PercentRelativeLayout, DrawerLayout and SimpleProgressBar, so layouts
        /// can inflate those widget types.
        /// </summary>
        protected override IEnumerable<Assembly> AndroidViewAssemblies
        {
            get
            {
                // The base list is cast and added to directly rather than copied.
                var assemblies = base.AndroidViewAssemblies as List<Assembly>;

                assemblies.Add(typeof(Android.Support.V7.Widget.RecyclerView).Assembly);
                assemblies.Add(typeof(MvxRecyclerView).Assembly);
                assemblies.Add(typeof(Android.Support.Percent.PercentRelativeLayout).Assembly);
                assemblies.Add(typeof(Android.Support.V4.Widget.DrawerLayout).Assembly);
                assemblies.Add(typeof(Phoenix.Platform.Droid.SimpleProgressBar).Assembly);

                return assemblies;
            }
        }

        /// <summary>
        /// Extends the base converter assemblies with the app, core, resource and shared platform
        /// assemblies, so converters defined in them are found by the binding engine.
        /// </summary>
        protected override IEnumerable<Assembly> ValueConverterAssemblies
        {
            get
            {
                var assemblies = base.ValueConverterAssemblies as List<Assembly>;

                // Assemblies where there may be some uninitialised value converters
                assemblies.Add(typeof(ZenvimexApp).Assembly);
                assemblies.Add(typeof(ZenvimexCoreApp).Assembly);
                assemblies.Add(typeof(Resource).Assembly);
                assemblies.Add(typeof(BoolToVisibilityValueConverter).Assembly);
                assemblies.Add(typeof(BaseApp).Assembly);

                return assemblies;
            }
        }

        /// <summary>
        /// The presenter is built with AndroidViewAssemblies, so it searches the same extended
        /// assembly list used for view lookup.
        /// </summary>
        protected override IMvxAndroidViewPresenter CreateViewPresenter()
        {
            // Creates custom presenter to override presentation attributes
            // to customise display of fragments
            PhxAndroidPresenter presenter = new PhxAndroidPresenter(AndroidViewAssemblies);

            // The presenter is registered under both presenter interfaces before customisation, so
            // both lookups return the instance that SetupCustomPresenter then configures.
            Mvx.RegisterSingleton<IMvxViewPresenter>(presenter);
            Mvx.RegisterSingleton<IPhxEmbeddedViewPresenter>(presenter);

            SetupCustomPresenter(presenter);

            return presenter;
        }

        /// <summary>
        /// Maps view-model types to presentation attributes: dialogs fade in, modal screens sit in
        /// a modal stack, root screens replace the content frame, and settings screens differ by
        /// form factor. IPlatformProperties must already be registered, as InitializeIoC does.
        /// </summary>
        protected virtual void SetupCustomPresenter(PhxAndroidPresenter presenter)
        {
            IPlatformProperties properties = Mvx.Resolve<IPlatformProperties>();

            // Fade all dialog fragments

            var pinAttribute = CreateFadeDialogFragmentPresentation();
            // PinViewModel takes the default CenterBottomScreen dialog style.
            // DialogPromptViewModel below asks for FloatingCentreScreen instead.
            presenter.SetOverrideAttribute<PinViewModel>(pinAttribute);

            var dialogpromptAttribute = CreateFadeDialogFragmentPresentation(DialogPresentationStyle.FloatingCentreScreen);
            presenter.SetOverrideAttribute<DialogPromptViewModel>(dialogpromptAttribute);

            // Fade all modal screens

            var modalAttribute = CreateFadeFragmentPresentation(typeof(PhxModalStackViewModel), Resource.Id.content_frame, true);

            // All of these view models share one attribute instance, so changing modalAttribute
            // changes all of them.
            presenter.SetOverrideAttribute<LoginViewModel>(modalAttribute);
            presenter.SetOverrideAttribute<MarketingViewModel>(modalAttribute);
            presenter.SetOverrideAttribute<DeviceReplaceViewModel>(modalAttribute);
            presenter.SetOverrideAttribute<OfflineViewModel>(modalAttribute);
            presenter.SetOverrideAttribute<PromptViewModel>(modalAttribute);
            presenter.SetOverrideAttribute<ProviderViewModel>(modalAttribute);
            presenter.SetOverrideAttribute<BrowserViewModel>(modalAttribute);
            presenter.SetOverrideAttribute<ImagePromptViewModel>(modalAttribute);
            presenter.SetOverrideAttribute<DeviceUnsupportedViewModel>(modalAttribute);
            presenter.SetOverrideAttribute<ForceUpdateViewModel>(modalAttribute);
            presenter.SetOverrideAttribute<PushMessageViewModel>(modalAttribute);


            // Root screens go into content_frame under MainViewModel without a back stack entry,
            // so opening one replaces the current content instead of stacking on it.
            var rootAttribute = CreateRootFragmentPresentation(typeof(MainViewModel), Resource.Id.content_frame, false);

            presenter.SetOverrideAttribute<Zenvimex.Core.Carousels.HomeCatalogViewModel>(rootAttribute);
            presenter.SetOverrideAttribute<LiveViewModel>(rootAttribute);
            presenter.SetOverrideAttribute<Zenvimex.Core.Carousels.AnytimeCategoryTreeViewModel>(rootAttribute);

            // Tablets open the sidebar screens inside a PhxModalDeckViewModel host. Phones place
            // them under MainViewModel with fading and back stack entries.
            if (properties.DeviceFormFactor == FormFactor.Tablet)
            {
                // Fade all screens that open from settings sidebar on list pages
                var tabletFooterAttribute = CreateFadeFragmentPresentation(typeof(PhxModalDeckViewModel), Resource.Id.content_frame, true); // true == addtobackstack

                // On tablet, SynopsisViewModel is routed here with the settings screens. The phone
                // branch gives it no override.
                presenter.SetOverrideAttribute<SynopsisViewModel>(tabletFooterAttribute);
                presenter.SetOverrideAttribute<SettingsViewModel>(tabletFooterAttribute);
                presenter.SetOverrideAttribute<ParentalViewModel>(tabletFooterAttribute);
                presenter.SetOverrideAttribute<ManageDevicesViewModel>(tabletFooterAttribute);
                presenter.SetOverrideAttribute<DataUsageViewModel>(tabletFooterAttribute);
                presenter.SetOverrideAttribute<PrivacyViewModel>(tabletFooterAttribute);
                presenter.SetOverrideAttribute<FAQViewModel>(tabletFooterAttribute);
                presenter.SetOverrideAttribute<FeedbackViewModel>(tabletFooterAttribute);
                presenter.SetOverrideAttribute<TermsConditionsViewModel>(tabletFooterAttribute);
            }
            else
            {
                // Same fade as the modal screens, but hosted by MainViewModel and kept on the back
                // stack.
                var settingsAttribute = CreateFadeFragmentPresentation(typeof(MainViewModel), Resource.Id.content_frame, true);

                // On phone, SettingsViewModel and MainFAQViewModel become root screens with no
                // back stack entry. The settings sub-pages below push onto the back stack, so Back
                // returns to them.
                presenter.SetOverrideAttribute<SettingsViewModel>(rootAttribute);
                presenter.SetOverrideAttribute<MainFAQViewModel>(rootAttribute);


                presenter.SetOverrideAttribute<ParentalViewModel>(settingsAttribute);
                presenter.SetOverrideAttribute<ManageDevicesViewModel>(settingsAttribute);
                presenter.SetOverrideAttribute<DataUsageViewModel>(settingsAttribute);
                presenter.SetOverrideAttribute<PrivacyViewModel>(settingsAttribute);
                presenter.SetOverrideAttribute<FAQViewModel>(settingsAttribute);
                presenter.SetOverrideAttribute<FeedbackViewModel>(settingsAttribute);
                presenter.SetOverrideAttribute<TermsConditionsViewModel>(settingsAttribute);
            }
        }

        /// <summary>
        /// Builds a fragment attribute that uses the same fade animations for enter, exit and both
        /// pop transitions. Type names the host view model and containerId the layout slot.
        /// </summary>
        protected virtual MvxFragmentPresentationAttribute CreateFadeFragmentPresentation(Type type, int containerId, bool addToBackstack) =>
         new MvxFragmentPresentationAttribute(
             type,
             containerId,
             addToBackstack,
             enterAnimation: Resource.Animation.fade_in_ex,
             exitAnimation: Resource.Animation.fade_out_ex,
             popEnterAnimation: Resource.Animation.fade_in_ex,
             popExitAnimation: Resource.Animation.fade_out_ex);

        /// <summary>
        /// Same shape as the fade version but passes no animations, so the attribute's defaults
        /// apply.
        /// </summary>
        protected virtual MvxFragmentPresentationAttribute CreateRootFragmentPresentation(Type type, int containerId, bool addToBackstack) =>
       new MvxFragmentPresentationAttribute(
           type,
           containerId,
           addToBackstack);

        /// <summary>
        /// Dialog variant: always fades in and out, always adds to the back stack, and takes only
        /// the screen position as a choice.
        /// </summary>
        protected virtual PhxDialogFragmentPresentationAttribute CreateFadeDialogFragmentPresentation(DialogPresentationStyle presentationStyle = DialogPresentationStyle.CenterBottomScreen) =>
            new PhxDialogFragmentPresentationAttribute()
            {
                EnterAnimation = Resource.Animation.fade_in_ex,
                ExitAnimation = Resource.Animation.fade_out_ex,
                PopEnterAnimation = Resource.Animation.fade_in_ex,
                PopExitAnimation = Resource.Animation.fade_out_ex,
                AddToBackStack = true,
                PresentationStyle = presentationStyle,
            };

        protected override void InitializeIoC()
        {
            // The base registrations run first so IMvxMainThreadDispatcher exists when the lambda
            // below resolves it.
            base.InitializeIoC();
            
            // Dispatcher - wrap standard Android trigger providing property to allow access to main thread context
            Mvx.RegisterSingleton<IPhxMainThreadDispatcher>(() =>
            {
                // Runs on first resolve. It asks the standard dispatcher to run
                // SetMainThreadContext on the main thread, so the wrapper captures that thread's
                // context even if first resolved elsewhere.
                var dispatcher = Mvx.Resolve<IMvxMainThreadDispatcher>();
                var phxDispatcher = (IPhxMainThreadDispatcher)new PhxDroidMainThreadDispatcher();

                dispatcher.RequestMainThreadAction(() => phxDispatcher.SetMainThreadContext(), true);

                return phxDispatcher;
            });

            // Security
            Mvx.ConstructAndRegisterSingleton<ISHA1Hasher, SHA1Hasher>();
            // The hashers are built at once. The encryptors, decryptor and archive service are
            // lazy singletons, built only when first resolved.
            Mvx.ConstructAndRegisterSingleton<IMD5Hasher, MD5Hasher>();
            Mvx.LazyConstructAndRegisterSingleton<IRijndaelEncryptor, RijndaelEncryptor>();
            Mvx.LazyConstructAndRegisterSingleton<IRijndaelDecryptor, RijndaelDecryptor>();
            Mvx.LazyConstructAndRegisterSingleton<IArchiveService, ArchiveService>();

            // Services
            Mvx.RegisterType<IAppService, PhxDroidAppService>();

            // Native
            Mvx.LazyConstructAndRegisterSingleton<IPlatformProperties>(() =>
            {
                // Created on first resolve. It is resolved later in this method for the popover
                // choice and again by SetupCustomPresenter.
                var properties = new Phoenix.Platform.Droid.PhxDroidPlatformProperties();

                return properties;
            });
            Mvx.LazyConstructAndRegisterSingleton<IAppDomainWrapper, PhxAndroidDomainWrapper>();
            // Lazy singleton, so every consumer shares one coordinator once it is first requested.
            Mvx.LazyConstructAndRegisterSingleton<IDroidPlayerCoordinator, DroidPlayerCoordinator>();

            Mvx.RegisterSingleton<IPhxTypefaceStore>(() =>
            {
                IPhxTypefaceStore store = new PhxTypefaceStore();

                // "default" and "ZenvimexText-Regular" name the same font file. Aliases are fixed
                // when the store is first resolved.
                store.SetAlias("default", "ZenvimexText-Regular.otf");
                store.SetAlias("ZenvimexText-Regular", "ZenvimexText-Regular.otf");
                store.SetAlias("ZenvimexText-Bold", "ZenvimexText-Bold.otf");
                store.SetAlias("ZenvimexText-RegularItalic", "ZenvimexText-RegularItalic.otf");
                store.SetAlias("ZenvimexText-RegularItalicNegative", "ZenvimexText-RegularItalicNegative.otf");
                store.SetAlias("ZenvimexText-RegularNegative", "ZenvimexText-RegularNegative.otf");
                store.SetAlias("ZenvimexText-BoldItalic", "ZenvimexText-BoldItalic.otf");
                store.SetAlias("ZenvimexText-BoldItalicNegative", "ZenvimexText-BoldItalicNegative.otf");
                store.SetAlias("ZenvimexText-BoldNegative", "ZenvimexText-BoldNegative.otf");

                return store;
            });

            // RegisterType entries below give each resolve a new instance. The singleton entries
            // share one.
            Mvx.ConstructAndRegisterSingleton<ISpecialFoldersService, PhxDroidSpecialFoldersService>();
            Mvx.RegisterType<IExternalUrlService, DroidExternalUrlService>();
            Mvx.RegisterType<INativeApplicationLifecycle, PhxDroidApplicationLifecycle>();
            Mvx.LazyConstructAndRegisterSingleton<IPhxImageScaleService, GoImageScaleService>();

            // Both SQLite interfaces get a fresh Android implementation per resolve.
            Mvx.RegisterType<ISQLitePlatform, SQLitePlatformAndroid>();
            Mvx.RegisterType<ISQLiteApi, SQLiteApiAndroid>();

            Mvx.ConstructAndRegisterSingleton<IMemoryStore, PhxDroidMemoryStore>();
            Mvx.LazyConstructAndRegisterSingleton<IPhxMemoryProfiler, PhxDroidMemoryProfiler>();

            // Registered as a type, so each resolve gets a new secret text store.
            Mvx.RegisterType<IPhxSecretTextStore, PhxDroidSecretTextStore>();


            Mvx.LazyConstructAndRegisterSingleton<IPhxNativeExceptionHandler, PhxDroidExceptionHandler>();

            // Alert
            if (Mvx.Resolve<IPlatformProperties>().DeviceFormFactor == FormFactor.Phone)
            {
                Mvx.RegisterType<IPhxPopoverDialog, PhxActionSheetDialog>();
            }
            else
            {
                Mvx.RegisterType<IPhxPopoverDialog, PhxPopoverDialog>();
            }

            // Video
            Mvx.RegisterType<MELVOTRAExoPlayer, MELVOTRAExoPlayer>();
            Mvx.RegisterType<IXSUMediaSecurityService, MELVOTRADroidMediaSecurityService>();
     
            // Push notifications
            Mvx.RegisterType<IPhxPushNotificationPresenter>(() => {
                PhxCategorySelectionDroidPushNotificationPresenter presenter = new PhxCategorySelectionDroidPushNotificationPresenter();

               
                presenter.AddPresenter("watch-dismiss", new PhxImagePromptDroidPushNotificationPresenter());
            
                presenter.AddPresenter("watchnow-dismiss", new PhxImagePromptDroidPushNotificationPresenter());

                presenter.AddPresenter("open-dismiss", new PhxImagePromptDroidPushNotificationPresenter());

                presenter.AddPresenter("open-notnow", new PhxImagePromptDroidPushNotificationPresenter());
  
                presenter.AddPresenter("watch-notnow", new PhxImagePromptDroidPushNotificationPresenter());

                presenter.AddPresenter("join-notnow", new PhxImagePromptDroidPushNotificationPresenter());
            
                presenter.AddPresenter("info-dismiss", new PhxImagePromptDroidPushNotificationPresenter());
  

                return presenter;
            });
          
            // Lazy: the service is built on first resolve, with ZenvimexPushNotificationView as
            // the activity type.
            Mvx.LazyConstructAndRegisterSingleton<IPhxPushNotificationService>(() => {
                // The activity flags are passed as a raw number cast to ActivityFlags.
                return new PhxDroidPushNotificationService(typeof(ZenvimexPushNotificationView), (ActivityFlags)1342439424);           
            });
            // Resolves to the same object as IPhxPushNotificationService through a cast, so that
            // service must also implement the Droid interface.
            Mvx.LazyConstructAndRegisterSingleton<IPhxDroidPushNotificationService>(() => {
                return (IPhxDroidPushNotificationService)Mvx.Resolve<IPhxPushNotificationService>();
            });

            // Registered as a type, so each consumer gets its own timer.
            Mvx.RegisterType<IPhxCountdownTimer, PhxCountdownTimer>();
        }


        /// <summary>
        /// Adds the prefixes "go" and "phx" to the base map, so layout XML can name custom views in
        /// those namespaces by short prefix. The base dictionary is changed in place and returned.
        /// </summary>
        protected override IDictionary<string, string> ViewNamespaceAbbreviations
        {
            get
            {
                var ns = base.ViewNamespaceAbbreviations;

                ns["go"] = "Zenvimex.Go.Core.Droid";
                ns["phx"] = "Phoenix.Platform.Droid";

                return ns;
            }
        }

        protected override void InitializeLastChance()
        {
            // Runs after the base last-chance setup, so IMvxMessenger and
            // IApplicationLifecycleManager can be resolved below.
            base.InitializeLastChance();

            // Because certain early services temporarily required this, we register here too in addition to earlier
            // in InitializeIoC
            Mvx.ConstructAndRegisterSingleton<IMemoryStore, PhxDroidMemoryStore>();

            // One debug utility instance is both registered as a singleton and subscribed to
            // lifecycle callbacks, so both uses see the same object.
            IPhxDebugUtils debugUtils = new PhxDroidDebugUtils(Mvx.Resolve<IMvxMessenger>(), false);
            Mvx.RegisterSingleton(debugUtils);
            Mvx.Resolve<IApplicationLifecycleManager>().RegisterApplicationLifecycleCallbacks(debugUtils);

            // Cast and download services are lazy singletons, so nothing is built until a consumer
            // resolves them.
            Mvx.LazyConstructAndRegisterSingleton<ChromecastLibrary.IChromeCastService, ChromecastLibrary.Droid.ChromeCastService>();
            Mvx.LazyConstructAndRegisterSingleton<ICastService, CastService>();
            Mvx.LazyConstructAndRegisterSingleton<Zenvimex.Core.Interfaces.IDownloadImplementation, GoDownloadImplementation>();
            Mvx.LazyConstructAndRegisterSingleton<Zenvimex.Core.Interfaces.IDownloadManager, ZenvimexDownloadManager>();
            // IDownloadService resolves to the same download manager singleton through a cast, so
            // ZenvimexDownloadManager must implement IDownloadService.
            Mvx.RegisterSingleton<IDownloadService>(() => (IDownloadService)Mvx.Resolve<Zenvimex.Core.Interfaces.IDownloadManager>());
            // Each resolve gets a new download flow worker.
            Mvx.RegisterType<IDownloadFlowWorker, DownloadFlowWorker>();
 
            // IXSUPlayerFactory must already be registered when this runs. DASH and Smooth
            // Streaming both map to MELVOTRAExoPlayer, which is a RegisterType, so each player request
            // gets a fresh instance.
            IXSUPlayerFactory factory = Mvx.Resolve<IXSUPlayerFactory>();
            factory.RegisterPlayer(MELVOTRAStreamType.Dash, typeof(MELVOTRAExoPlayer));
            factory.RegisterPlayer(MELVOTRAStreamType.SmoothStreaming, typeof(MELVOTRAExoPlayer)); // Use ExoPlayer for smooth streaming too
            // Mp4VoD is mapped to the same player type as the streaming formats.
            factory.RegisterPlayer(MELVOTRAStreamType.Mp4VoD, typeof(MELVOTRAExoPlayer)); // downloads play from their mp4 file
        }

        /// <summary>
        /// Custom bindings are registered between the AppCompat helper and the base call. Each name
        /// here is what layout binding expressions use as the target property.
        /// </summary>
        protected override void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
        {
            // The AppCompat target factories are added before the custom ones below.
            MvxAppCompatSetupHelper.FillTargetFactories(registry);

            // Add these so that the standard binding system uses our custom binding delegates
            registry.RegisterFactory(new MvxCustomBindingFactory<TextView>("SW_FormattedText", label => new TextViewAndroidFormattedTextBinding(label, preserveFormattedText : true)));
            registry.RegisterFactory(new MvxCustomBindingFactory<View>("ClickPreserveEnabled", view => new AndroidViewClickBindingPreserveEnabled(view)));
            registry.RegisterFactory(new MvxCustomBindingFactory<ProgressBar>("Progress", view => new AndroidProgressBarTargetBinding(view)));
            registry.RegisterFactory(new MvxCustomBindingFactory<SimpleProgressBar>("SimpleProgress", view => new AndroidSimpleProgressBarTargetBinding(view)));
            // Image bindings load through the Picasso-based binding and fade in over 300 ms.
            registry.RegisterFactory(new MvxCustomBindingFactory<ImageView>("SW_Image", imageView => new AndroidPicassoImageBinding(imageView, fadeInMilliseconds: 300)));
            registry.RegisterFactory(new MvxCustomBindingFactory<View>("SW_Color", view => new AndroidViewBackgroundColorBinding(view)));
            // The seek bar bindings share two binding classes and pass their own name, so one
            // class serves several binding names.
            registry.RegisterFactory(new MvxCustomBindingFactory<SeekBar>("SeekBarProgress", view => new AndroidSeekBarBinding(view, "SeekBarProgress")));
            registry.RegisterFactory(new MvxCustomBindingFactory<SeekBar>("SeekBarUserProgress", view => new AndroidSeekBarBinding(view, "SeekBarUserProgress")));
            registry.RegisterFactory(new MvxCustomBindingFactory<SeekBar>("SeekBarStartTouchTracking", view => new AndroidSeekBarTouchTrackingBinding(view, "SeekBarStartTouchTracking")));
            registry.RegisterFactory(new MvxCustomBindingFactory<SeekBar>("SeekBarEndTouchTracking", view => new AndroidSeekBarTouchTrackingBinding(view, "SeekBarEndTouchTracking")));
            // This binding and the badge binding below take their names from constants on the
            // binding class rather than string literals.
            registry.RegisterFactory(new MvxCustomBindingFactory<LinearLayout>(AndroidLinearLayoutOrientationBinding.BindingName, view => new AndroidLinearLayoutOrientationBinding(view)));
         
            registry.RegisterFactory(new MvxCustomBindingFactory<TextView>(PhxTextViewBadgeBinding.BindingName, textview => new PhxTextViewBadgeBinding(textview)));

            registry.RegisterFactory(new MvxCustomBindingFactory<Button>("SW_DrawableId", button => new AndroidButtonBackgroundBinding(button)));
            // The base factories are registered last, after the AppCompat and custom ones.
            base.FillTargetFactories(registry);
        }

    }
}
