/*
 * Configures MvvmCross startup for the Android app: it picks the application object, logging,
 * navigation, presenter and view container, and lists the assemblies to scan for views, view
 * models and value converters. MvvmCross calls these overrides during startup, and all of them
 * share state through the static Mvx container. InitializeIoC registers platform services, and
 * some of them are created lazily on first resolve. InitializeLastChance runs after the earlier
 * setup steps, so it can resolve services registered there, such as ILauncherAppService and
 * IPhxDebugUtils. FillTargetFactories and FillValueConverters add the custom binding names and
 * converters that layouts can use.
 */
using System.Collections.Generic;
using System.Reflection;
using Android.Content;
using Zenvimex.Core;
using Zenvimex.Play.Core;
using Zenvimex.Play.Core.TV;
using MvvmCross.Binding.Binders;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Platform;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Droid.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.Converters;
using MvvmCross.Platform.Core;
using MvvmCross.Plugins.Messenger;
using Phoenix.Core;
using Phoenix.Core.Security;
using Phoenix.Core.Storage;
using Phoenix.Platform.Droid;
using Phoenix.Platform.Shared;
using Square.Picasso;
using OBSAFEN.Core;
using OBSAFEN.Droid;
using OBSAFEN.Droid.TV;
using Zenvimex.Go.Core;
using Android.App;
using System;
using MvvmCross.Core.Views;
using MvvmCross.Droid.Views.Attributes;
using MvvmCross.Platform.Logging;
using MvvmCross.Platform.Platform;
using MvvmCross.Platform.Plugins;

namespace Zenvimex.Play.Droid
{
    public class Setup : MvxAndroidSetup
    {
        /// <summary>
        /// Holds no state of its own and only passes the application context to the MvvmCross base.
        /// </summary>
        public Setup(Context applicationContext) : base(applicationContext)
        {
        }


        /// <summary>
        /// Each call builds a new PlayTVApp, which MvvmCross uses as the core application object.
        /// </summary>
        protected override IMvxApplication CreateApp()
        {
            return new PlayTVApp();
        }

        /// <summary>
        /// This provider is returned for every build configuration, because nothing here checks
        /// DEBUG.
        /// </summary>
        protected override IMvxLogProvider CreateLogProvider()
        {
            return new PhxReleaseLogProvider();
        }

        /// <summary>
        /// Left empty, so nothing runs here in place of the base route loading.
        /// </summary>
        protected override void LoadNavigationServiceRoutes()
        {
      
        }

	    /// <summary>
	    /// Builds the loader through the CreateViewModelLoader override below, so it is a
	    /// PhxViewModelLoader. A single PhxNavigationService instance is registered under both
	    /// IMvxNavigationService and IPhxNavigationService, so resolving either interface gives the
	    /// same object and the same navigation state.
	    /// </summary>
	    protected override IMvxNavigationService InitializeNavigationService(IMvxViewModelLocatorCollection collection)
	    {
	        IMvxViewModelLoader viewModelLoader = this.CreateViewModelLoader(collection);
            Mvx.RegisterSingleton<IMvxViewModelLoader>(viewModelLoader);
	        var navigationService = new PhxNavigationService(null, viewModelLoader);
	        Mvx.RegisterSingleton<IMvxNavigationService>(navigationService);
            Mvx.RegisterSingleton<IPhxNavigationService>(navigationService);
	        return navigationService;
	    }

	    /// <summary>
	    /// Wraps the locator collection that MvvmCross passes in. InitializeNavigationService calls
	    /// this method and also registers the result as the IMvxViewModelLoader singleton.
	    /// </summary>
	    protected override IMvxViewModelLoader CreateViewModelLoader(IMvxViewModelLocatorCollection collection)
	    {
	        return new PhxViewModelLoader(collection);
	    }

        /// <summary>
        /// ReleaseTrace is used as the debug trace whatever the build configuration.
        /// </summary>
        protected override IMvxTrace CreateDebugTrace()
        {
            return new ReleaseTrace();
        }

        protected override IEnumerable<Assembly> AndroidViewAssemblies
        {
            get
            {
                // The base list is changed in place. This needs the base to return a
                // List<Assembly>; otherwise the as-cast yields null and the first Add throws a
                // NullReferenceException.
                var assemblies = base.AndroidViewAssemblies as List<Assembly>;

                // These assemblies let layout inflation find support-library widgets and the
                // Phoenix and carousel custom views by type name. CreateViewPresenter reads this
                // property again when it builds the presenter.
                assemblies.Add(typeof(Android.Support.V7.Widget.RecyclerView).Assembly);
                assemblies.Add(typeof(Android.Support.Percent.PercentRelativeLayout).Assembly);
                assemblies.Add(typeof(Android.Support.V4.Widget.DrawerLayout).Assembly);
                assemblies.Add(typeof(Phoenix.Platform.Droid.SimpleProgressBar).Assembly);
                assemblies.Add(typeof(HorizontalCarouselGridView).Assembly);

                return assemblies;
            }
        }

        protected override IEnumerable<Assembly> GetViewModelAssemblies()
        {
            // View model types are searched only in these four assemblies.
            List<Assembly> assemblies = new List<Assembly>();

            // Core
            assemblies.Add(typeof(ZenvimexCoreApp).Assembly);

            // Go
            assemblies.Add(typeof(ZenvimexApp).Assembly);

            // Phoenix Core
            assemblies.Add(typeof(BaseApp).Assembly);

            // Play Core
            assemblies.Add(typeof(PlayApp).Assembly);

             return assemblies;
        }
        protected override IEnumerable<Assembly> GetViewAssemblies()
        {
            // Views are looked up only in this app's assembly, the one that defines AppDelegate.
            List<Assembly> assemblies = new List<Assembly>();
            assemblies.Add(typeof(AppDelegate).Assembly);

            return assemblies;
        }


        protected override IEnumerable<Assembly> ValueConverterAssemblies
        {
            get
            {
                // Like AndroidViewAssemblies, this extends the base list in place and needs the
                // base to return a List. FillValueConverters passes this list to the converter
                // filler.
                var assemblies = base.ValueConverterAssemblies as List<System.Reflection.Assembly>;

                // Go Core
                assemblies.Add(typeof(ZenvimexApp).Assembly);

                // Core
                assemblies.Add(typeof(ZenvimexCoreApp).Assembly);

                // Phoenix Droid
                assemblies.Add(typeof(BoolToVisibilityValueConverter).Assembly);
                assemblies.Add(typeof(LinkerPleaseInclude).Assembly);

                // Phoenix Core
                assemblies.Add(typeof(BaseApp).Assembly);

                return assemblies;
             }
        }

        protected override IMvxAndroidViewPresenter CreateViewPresenter()
        {
            // A single presenter is registered under both IMvxViewPresenter and
            // IPhxEmbeddedViewPresenter, so both interfaces share the same presenter state.
            var presenter = new PhxAndroidPresenter(AndroidViewAssemblies);
            Mvx.RegisterSingleton<IMvxViewPresenter>(presenter);
            Mvx.RegisterSingleton<IPhxEmbeddedViewPresenter>(presenter);
            return presenter;
        }

        protected override void InitializeIoC()
        {
            // The base runs first, so IMvxMainThreadDispatcher and the other core framework
            // services exist before the factories below resolve them.
            base.InitializeIoC();

            
            // Setup the main thread dispatcher
            Mvx.RegisterSingleton<IPhxMainThreadDispatcher>(() =>
            {
                // This factory runs on the first resolve of IPhxMainThreadDispatcher, not during
                // setup.
                var mainThreadDispatcher = Mvx.Resolve<IMvxMainThreadDispatcher>();
                IPhxMainThreadDispatcher dispatcher = new PhxDroidMainThreadDispatcher();

                // SetMainThreadContext is sent to the main thread, so the context it captures
                // belongs to that thread, whichever thread first resolves the service. The cast
                // holds because dispatcher was created as PhxDroidMainThreadDispatcher two lines
                // above.
                mainThreadDispatcher.RequestMainThreadAction(() => ((PhxDroidMainThreadDispatcher)dispatcher).SetMainThreadContext(), true);
               
                return dispatcher;
            });
           

            // ConstructAndRegisterSingleton builds these hashers now, while the Lazy variants
            // below wait until the first resolve.
            Mvx.ConstructAndRegisterSingleton<ISHA1Hasher, SHA1Hasher>();
            Mvx.ConstructAndRegisterSingleton<IMD5Hasher, MD5Hasher>();
            Mvx.LazyConstructAndRegisterSingleton<IRijndaelEncryptor, RijndaelEncryptor>();
            Mvx.LazyConstructAndRegisterSingleton<IRijndaelDecryptor, RijndaelDecryptor>();
            Mvx.LazyConstructAndRegisterSingleton<IArchiveService, ArchiveService>();
            Mvx.LazyConstructAndRegisterSingleton<IPlatformProperties>(() => new PlayDroidPlatformProperties());
            // This instance is created right away and then shared by every resolve.
            Mvx.RegisterSingleton<IApplicationProperties>(new PlayDroidApplicationProperties());

            Mvx.LazyConstructAndRegisterSingleton<IAppDomainWrapper, PhxAndroidDomainWrapper> ();

            // The typeface store is built on first resolve. The "default" alias points at the
            // regular face, so text with no explicit font uses ZenvimexText-Regular.otf.
            Mvx.RegisterSingleton<IPhxTypefaceStore>(() =>
                {
                    // The store and all its aliases are built once, on first resolve. Each alias
                    // maps a font name used in views to a font file.
                    IPhxTypefaceStore typefaceStore = new PhxTypefaceStore();
                    typefaceStore.SetAlias("default", "ZenvimexText-Regular.otf");
                    typefaceStore.SetAlias("ZenvimexText-Regular", "ZenvimexText-Regular.otf");
                    typefaceStore.SetAlias("ZenvimexText-Bold", "ZenvimexText-Bold.otf");
                    typefaceStore.SetAlias("ZenvimexText-RegularItalic", "ZenvimexText-RegularItalic.otf");
                    typefaceStore.SetAlias("ZenvimexText-RegularItalicNegative", "ZenvimexText-RegularItalicNegative.otf");
                    typefaceStore.SetAlias("ZenvimexText-RegularNegative", "ZenvimexText-RegularNegative.otf");
                    typefaceStore.SetAlias("ZenvimexText-BoldItalic", "ZenvimexText-BoldItalic.otf");
                    typefaceStore.SetAlias("ZenvimexText-BoldItalicNegative", "ZenvimexText-BoldItalicNegative.otf");
                    typefaceStore.SetAlias("ZenvimexText-BoldNegative", "ZenvimexText-BoldNegative.otf");

                    return typefaceStore;
                });

			// Built at once, unlike the lazily built services around it.
			Mvx.ConstructAndRegisterSingleton<ISpecialFoldersService, PhxDroidSpecialFoldersService>();

            Mvx.LazyConstructAndRegisterSingleton<ITVScanService, DroidTVScanService>();

            // RegisterType gives a new instance on each resolve, and the same holds for the
            // lifecycle and secret text store registrations below.
            Mvx.RegisterType<IExternalUrlService, DroidExternalUrlService>();
            Mvx.RegisterType<INativeApplicationLifecycle, PhxDroidApplicationLifecycle>();
			Mvx.LazyConstructAndRegisterSingleton<IPhxImageScaleService, PhxImageScaleService>();
            Mvx.LazyConstructAndRegisterSingleton<IPhxMemoryProfiler, PhxDroidMemoryProfiler>();
            Mvx.RegisterType<IPhxSecretTextStore, PhxDroidSecretTextStore>();

            Mvx.LazyConstructAndRegisterSingleton<IPhxNativeExceptionHandler, PhxDroidExceptionHandler> ();
            // Cast requests go to StubCastService.
            Mvx.LazyConstructAndRegisterSingleton<ICastService, StubCastService>();

            // The bridge is built now so that the next line can resolve it. That line registers
            // the same instance as IAppService, and InitializeLastChance casts it to
            // IApplicationLifecycleCallbacks, so this class must implement all three.
            Mvx.ConstructAndRegisterSingleton<ILauncherAppService, Zenvimex.Play.Droid.AppsBridgeService>();
            Mvx.RegisterSingleton<IAppService>(Mvx.Resolve<ILauncherAppService>());

            Mvx.ConstructAndRegisterSingleton<IRecommendationsService, Zenvimex.Play.Droid.RecommendationsBridgeService>();

            // MediaSecurity bindings
            Mvx.RegisterType<OBSAFEN.Core.IXSUMediaSecurityService, MELVOTRADroidMediaSecurityService>();
            // The concrete player types are mapped to themselves, so the container can build them
            // by concrete type. These are the same types that InitializeLastChance gives the
            // player factory.
            Mvx.RegisterType<MELVOTRAExoPlayer, MELVOTRAExoPlayer>();
            Mvx.RegisterType<XSUFTATVPlayer, XSUFTATVPlayer>();
            Mvx.RegisterType<OBSAFEN.Core.IXSUMediaSecurityService, MELVOTRADroidMediaSecurityService>();
        }

        protected override IDictionary<string, string> ViewNamespaceAbbreviations
        {
            get
            {
                var abbreviations = base.ViewNamespaceAbbreviations;
                // Lets layout files name Phoenix widgets as phx.TypeName instead of writing the
                // full namespace.
                abbreviations["phx"] = "Phoenix.Platform.Droid";
                return abbreviations;
            }
        }

        protected override void InitializeLastChance()
        {
            // These services are registered here, after the rest of the setup, and are built at
            // once.
            Mvx.ConstructAndRegisterSingleton<IMemoryStore, PhxDroidMemoryStore>();
            Mvx.ConstructAndRegisterSingleton<IPhxBehaviours, PlayTVBehaviours>();

            Mvx.ConstructAndRegisterSingleton<IPhxDebugUtils, PhxDroidDebugUtils>();
            // The debug utils are resolved once and then used twice: to set a warning limit of 100
            // for EPGChangeMessage and to join the lifecycle callbacks.
            var p = Mvx.Resolve<IPhxDebugUtils>();
            p.SetWarningLimitForMessageType(typeof(EPGChangeMessage), 100);

            // Both casts throw InvalidCastException if the resolved object does not implement
            // IApplicationLifecycleCallbacks. IApplicationLifecycleManager must already be
            // registered in the container at this point.
            Mvx.Resolve<IApplicationLifecycleManager>().RegisterApplicationLifecycleCallbacks((IApplicationLifecycleCallbacks)Mvx.Resolve<ILauncherAppService>());
            Mvx.Resolve<IApplicationLifecycleManager>().RegisterApplicationLifecycleCallbacks((IApplicationLifecycleCallbacks)p);


            // MediaSecurity player registrations
            var playerFactory = Mvx.Resolve<IXSUPlayerFactory>();

            // Live, HLS and HTTP streams all map to the ExoPlayer-based player, and FTA maps to
            // the TV player. IXSUPlayerFactory must be resolvable at this point.
            playerFactory.RegisterPlayer(MELVOTRAStreamType.Live, typeof(MELVOTRAExoPlayer));
            playerFactory.RegisterPlayer(MELVOTRAStreamType.HLS, typeof(MELVOTRAExoPlayer));
            playerFactory.RegisterPlayer(MELVOTRAStreamType.HTTP, typeof(MELVOTRAExoPlayer));

            playerFactory.RegisterPlayer(MELVOTRAStreamType.FTA, typeof(XSUFTATVPlayer));

            // The base call comes after all the registrations above, so its final steps run with
            // them in place.
            base.InitializeLastChance();
        }

        public override void LoadPlugins(IMvxPluginManager pluginManager)
        {
            base.LoadPlugins(pluginManager);
			// The messenger plugin is loaded after the base plugins, whatever the base already
			// loaded.
			pluginManager.EnsurePluginLoaded<MvvmCross.Plugins.Messenger.PluginLoader>();
        }

        protected override void InitializeViewModelTypeFinder()
        {
            base.InitializeViewModelTypeFinder();
        } 
        protected override IMvxAndroidViewsContainer CreateViewsContainer(global::Android.Content.Context applicationContext)
        {
            // This supplies the Phoenix views container in place of the default MvvmCross one.
            return new PhxAndroidViewsContainer(applicationContext);
        }

        protected override void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
        {
            // AppCompat factories are added first and the base factories last. Each custom entry
            // maps a binding name on a view type to the class that runs that binding.
            MvxAppCompatSetupHelper.FillTargetFactories(registry);

            registry.RegisterFactory(new MvxCustomBindingFactory<global::Android.Widget.ImageView>("Picasso", imageView => new PicassoImageBinding(imageView, 240)));
            registry.RegisterFactory(new MvxCustomBindingFactory<global::Android.Widget.TextView>("SW_Text", label => new AndroidSimpleTextBinding(label)));
            registry.RegisterFactory(new MvxCustomBindingFactory<global::Android.Widget.TextView>("SW_Pin", label => new PhxTextViewPinBinding(label, 2131559051)));
            registry.RegisterFactory(new MvxCustomBindingFactory<global::Android.Widget.TextView>("SW_FormattedText", label => new TextViewAndroidFormattedTextBinding(label, false)));
            registry.RegisterFactory(new MvxCustomBindingFactory<global::Android.Views.View>("ClickPreserveEnabled", view => new AndroidViewClickBindingPreserveEnabled(view)));
            registry.RegisterFactory(new MvxCustomBindingFactory<global::Android.Widget.ProgressBar>("Progress", view => new AndroidProgressBarTargetBinding(view)));

            registry.RegisterFactory(new MvxCustomBindingFactory<SimpleProgressBar>("SimpleProgress", view => new AndroidSimpleProgressBarTargetBinding(view)));
            registry.RegisterFactory(new MvxCustomBindingFactory<SimpleProgressBar>("AnimatedProgress", view => new AndroidAnimatedProgressBarTargetBinding(view)));

            registry.RegisterFactory(new MvxCustomBindingFactory<global::Android.Widget.ImageView>("SW_Image", imageView => new AndroidImageViewImageBinding(imageView)));
            registry.RegisterFactory(new MvxCustomBindingFactory<global::Android.Views.View>("SW_Color", view => new AndroidViewBackgroundColorBinding(view)));
            registry.RegisterFactory(new MvxCustomBindingFactory<global::Android.Widget.TextView>(AndroidTextViewTextColorBinding.BindingName, view => new AndroidTextViewTextColorBinding(view)));
            // One binding class serves both SeekBar properties, and it receives the same name
            // string it is registered under. The touch-tracking pair below works the same way.
            registry.RegisterFactory(new MvxCustomBindingFactory<global::Android.Widget.SeekBar>("SeekBarProgress", view => new AndroidSeekBarBinding(view, "SeekBarProgress")));
            registry.RegisterFactory(new MvxCustomBindingFactory<global::Android.Widget.SeekBar>("SeekBarUserProgress", view => new AndroidSeekBarBinding(view, "SeekBarUserProgress")));
            registry.RegisterFactory(new MvxCustomBindingFactory<global::Android.Widget.SeekBar>("SeekBarStartTouchTracking", view => new AndroidSeekBarTouchTrackingBinding(view, "SeekBarStartTouchTracking")));
            registry.RegisterFactory(new MvxCustomBindingFactory<global::Android.Widget.SeekBar>("SeekBarEndTouchTracking", view => new AndroidSeekBarTouchTrackingBinding(view, "SeekBarEndTouchTracking")));
            registry.RegisterFactory(new MvxCustomBindingFactory<global::Android.Widget.ImageView>("SW_AnimatedImage", imageView => new AndroidAnimatedImageViewImageBinding(imageView)));
            registry.RegisterFactory(new MvxCustomBindingFactory<global::Android.Views.View>(AndroidAnimatedVisibilityBinding.BindingName, view => new AndroidAnimatedVisibilityBinding(view)));
            registry.RegisterFactory(new MvxCustomBindingFactory<global::Android.Views.View>("SW_Focus", view => new AndroidFocusBinding(view)));
            registry.RegisterFactory(new MvxCustomBindingFactory<global::Android.Widget.TextView>("SW_TextVisibility", view => new AndroidTextWithVisibilityBinding(view)));
            registry.RegisterFactory(new MvxCustomBindingFactory<global::Android.Widget.TextView>("SW_TextSwitcher", view => new AndroidTextSwitcherTextBinding(view)));
            registry.RegisterFactory(new MvxCustomBindingFactory<global::Android.Views.View>("ViewIndex", view => new ViewIndexBinding(view)));
            // The badge binding uses its own BindingName constant, as the text color and animated
            // visibility bindings do.
            registry.RegisterFactory(new MvxCustomBindingFactory<global::Android.Widget.TextView>(PhxTextViewBadgeBinding.BindingName, (global::Android.Widget.TextView textview) => new PhxTextViewBadgeBinding(textview)));

			base.FillTargetFactories(registry);
        }

        protected override void FillValueConverters(IMvxValueConverterRegistry registry)
        {
            // Converters are taken from ValueConverterAssemblies through the Phoenix filler, then
            // from ValueConverterHolders. This method does not call the base.
            registry.Fill(new PhxValueConverterRegistryFiller(), ValueConverterAssemblies);
            registry.Fill(ValueConverterHolders);
        }
    }
}
