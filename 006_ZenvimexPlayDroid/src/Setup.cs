/*
 * Configures the Android side of an MvvmCross app: it names the app object, tells the framework
 * which assemblies to scan for views, view models and value converters, and fills the IoC
 * container with platform services. The framework calls these overrides during startup.
 * InitializeIoC and CreateViewPresenter run before InitializeLastChance, so the singletons
 * registered here can be resolved there. InitializeLastChance then resolves the timer, debug and
 * app services and hooks them to the application lifecycle manager. FillTargetFactories adds the
 * custom binding names used in layout XML before the framework adds its own.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Android.Content;
using Android.Widget;
using Android.Views;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Droid.Platform;
using Cirrious.CrossCore.Plugins;
using Cirrious.MvvmCross.Droid.Platform;
using Cirrious.MvvmCross.Droid.Views;
using Cirrious.MvvmCross.Plugins.Messenger;
using DallinEvans.MvvmCross.Droid.MvxRecyclerView;
using Zenvimex.Core;
using Zenvimex.Go.Core;
using Phoenix.Core;
using Phoenix.Core.Security;
using Phoenix.Core.Storage;
using Phoenix.Platform;
using Phoenix.Platform.Droid;
using Phoenix.Platform.Shared;
using Zenvimex.Play.Core;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.Platform;
using Cirrious.MvvmCross.Binding.Bindings.Target.Construction;

namespace Zenvimex.Play.Droid
{
	/// <summary>
	/// Every override here either extends what the base class returns or registers objects in the
	/// shared Mvx container that later code resolves by interface.
	/// </summary>
	public class Setup : MvxAndroidSetup
	{
		public Setup(Context applicationContext)
            : base(applicationContext)
        {
        }

        protected override Cirrious.MvvmCross.ViewModels.IMvxApplication CreateApp()
        {
            return new PlayApp();
        }

        protected override IMvxTrace CreateDebugTrace()
        {
            return new ReleaseTrace();
        }

        /// <summary>
        /// Extends the base list in place with the assemblies holding recycler, percent-layout,
        /// drawer, progress-bar and carousel views, so layout XML can inflate those custom view
        /// types.
        /// </summary>
        protected override IList<Assembly> AndroidViewAssemblies
        {
            get
            {
                var views = base.AndroidViewAssemblies;
                views.Add(typeof(MvxRecyclerView).Assembly);
                views.Add(typeof(MvxRecyclerAdapter).Assembly);
                views.Add(typeof(Android.Support.Percent.PercentRelativeLayout).Assembly); // for Support.Percent.dll
                views.Add(typeof(Android.Support.V4.Widget.DrawerLayout).Assembly);
                views.Add(typeof(Phoenix.Platform.Droid.SimpleProgressBar).Assembly);
                views.Add(typeof(HorizontalCarouselGridView).Assembly);
                return views;
            }
        }        

        /// <summary>
        /// View models can live in any of these four assemblies, and the type finder looks for them
        /// only there.
        /// </summary>
        protected override Assembly[] GetViewModelAssemblies()
        {
            return new[]
            {
                typeof(ZenvimexApp).Assembly,
                typeof(App).Assembly,
                typeof(BaseApp).Assembly,
                typeof(PlayApp).Assembly
            };
        }

        protected override Assembly[] GetViewAssemblies()
        {
            return new [] { typeof(AppDelegate).Assembly }; // Search for our idioms inside the templates
        }

        /// <summary>
        /// Value converters are found by scanning assemblies, so a converter in an assembly missing
        /// from this list cannot be used by name in a binding.
        /// </summary>
        protected override List<Assembly> ValueConverterAssemblies
        {
            get
            {
                List<Assembly> toReturn = base.ValueConverterAssemblies;
                toReturn.Add(typeof(App).Assembly);
                toReturn.Add(typeof(ZenvimexApp).Assembly);
                toReturn.Add(typeof(BoolToVisibilityValueConverter).Assembly);
                toReturn.Add(typeof(LinkerPleaseInclude).Assembly);
                toReturn.Add(typeof(BaseApp).Assembly);
                return toReturn;
            }
        }

        /// <summary>
        /// The presenter is built through IoC so its constructor dependencies get injected. The
        /// Android interface gets this exact instance. The other two registrations are factories
        /// that resolve that interface, so all three interfaces hand out the same object. The `as`
        /// cast yields null for IPhxDroidViewPresenter if the presenter does not implement it.
        /// </summary>
        protected override Cirrious.MvvmCross.Droid.Views.IMvxAndroidViewPresenter CreateViewPresenter()
        {
            var presenter = Mvx.IocConstruct<PhxAndroidPresenter>();
            Mvx.RegisterSingleton<Cirrious.MvvmCross.Droid.Views.IMvxAndroidViewPresenter>(presenter);
            Mvx.RegisterSingleton<Cirrious.MvvmCross.Views.IMvxViewPresenter>(() => Mvx.Resolve<Cirrious.MvvmCross.Droid.Views.IMvxAndroidViewPresenter>());
            Mvx.RegisterSingleton<IPhxDroidViewPresenter>(() => Mvx.Resolve<Cirrious.MvvmCross.Droid.Views.IMvxAndroidViewPresenter>() as IPhxDroidViewPresenter);
            return presenter;
        }

        // Constructed iocs
        protected override void InitializeIoC()
        {
            // The base call must come first: it sets up the framework services, such as
            // IMvxMainThreadDispatcher, that the dispatcher factory below resolves.
            base.InitializeIoC();

            // Create the PhxDroidMainThreadDispatcher. It is dependent on the main thread context which is only available at runtime
            // as it cannot be acquired from the main thread. Consequently PhxDroidMainThreadDispatcher exposes a function which
            // is called on the MvxMainThreadDispatcher, once we're on the UI thead.
            Mvx.RegisterSingleton<IPhxMainThreadDispatcher>(() =>
            {
                // This factory runs only on the first resolve. It queues SetMainThreadContext
                // through the framework dispatcher and returns right away, so a caller may receive
                // the dispatcher before its main-thread context has been set.
                IMvxMainThreadDispatcher mvxMainThreadDispatcher = Mvx.Resolve<IMvxMainThreadDispatcher>();
                IPhxMainThreadDispatcher dispatcher = new PhxDroidMainThreadDispatcher();
                mvxMainThreadDispatcher.RequestMainThreadAction(() => dispatcher.SetMainThreadContext());
                return dispatcher;
            });

            // Security & Storage
            Mvx.ConstructAndRegisterSingleton<ISHA1Hasher, SHA1Hasher>();
            // ConstructAndRegisterSingleton builds the instance now. The Lazy variants below wait
            // until the first resolve. RegisterType makes a new instance on every resolve.
            Mvx.ConstructAndRegisterSingleton<IMD5Hasher, MD5Hasher>();
            Mvx.LazyConstructAndRegisterSingleton<IRijndaelEncryptor, RijndaelEncryptor>();
            Mvx.LazyConstructAndRegisterSingleton<IArchiveService, ArchiveService>();

            // Properties
            Mvx.LazyConstructAndRegisterSingleton<IPlatformProperties>(() => new PlayDroidPlatformProperties());
            // Unlike the lazy registration above it, this instance is created at once, while IoC
            // is being initialized.
            Mvx.RegisterSingleton<IApplicationProperties>(new PlayDroidApplicationProperties());
            Mvx.LazyConstructAndRegisterSingleton<IAppDomainWrapper, PhxAndroidDomainWrapper>();
            // Fragment types are looked up only in the assembly that holds MainView, so fragments
            // defined elsewhere are not found.
            Mvx.RegisterSingleton<IPhxFragmentTypeLookup>(() => new PhxFragmentTypeLookup(typeof(MainView).Assembly));

            // Services
            Mvx.RegisterSingleton<IPhxTypefaceStore>(() =>
            {
                var service = new PhxTypefaceStore();
                // Each alias maps a font name used by the UI to an asset file name. The "default"
                // alias and the regular alias point at the same file, so either name gives the
                // same typeface.
                service.SetAlias("default", "ProximaNova-Reg.ttf");
                service.SetAlias("ProximaNova-Bold", "ProximaNova-Bold.ttf");
                service.SetAlias("ProximaNova-Light", "ProximaNova-Light.ttf");
                service.SetAlias("ProximaNova-Regular", "ProximaNova-Reg.ttf");
                service.SetAlias("ProximaNova-Semibold", "ProximaNova-Sbold.ttf");
                service.SetAlias("ProximaNova-Thin", "ProximaNova-Thin.ttf");
                return service;
            });

            // This one is constructed eagerly, so its dependencies must already be registered at
            // this point.
            Mvx.ConstructAndRegisterSingleton<ISpecialFoldersService, PhxDroidSpecialFoldersService>();

            // Zenvimex services
            Mvx.LazyConstructAndRegisterSingleton<ITVScanService, DroidTVScanService>();
            // Both of these use RegisterType, so every resolve gets a fresh instance and no state
            // is shared between callers.
            Mvx.RegisterType<IExternalUrlService, DroidExternalUrlService>();

            Mvx.RegisterType<INativeApplicationLifecycle, PhxDroidApplicationLifecycle>();

            //GO specific
            Mvx.RegisterType<IAssetBaseToCarouselTileViewModelConverter, GOAssetBaseToCarouselTileViewModelConverter>();

            // The lazy singletons in this group are constructed on first use. The last two are
            // built immediately, and InitializeLastChance later resolves the IAppService instance.
            Mvx.LazyConstructAndRegisterSingleton<IPhxImageScaleService, PhxImageScaleService>();
            Mvx.LazyConstructAndRegisterSingleton<IPhxMemoryProfiler, PhxDroidMemoryProfiler>();
            Mvx.RegisterType<IPhxSecretTextStore, PhxDroidSecretTextStore>();
            Mvx.LazyConstructAndRegisterSingleton<IPhxNativeExceptionHandler, PhxDroidExceptionHandler>();
            Mvx.LazyConstructAndRegisterSingleton<ICastService, StubCastService>();
            Mvx.ConstructAndRegisterSingleton<IAppService, AppsBridgeService>();
            Mvx.ConstructAndRegisterSingleton<IRecommendationsService, RecommendationsBridgeService>();
        }

        protected override IDictionary<string, string> ViewNamespaceAbbreviations
        {
            get
            {
                // The indexer assignment replaces any existing "phx" entry instead of throwing on
                // a duplicate key, as Add would.
                IDictionary<string, string> toReturn = base.ViewNamespaceAbbreviations;

                // Facilitate easy binding by moving those Idioms into a visible namespace (via XML)
                toReturn["phx"] = "Phoenix.Platform.Droid";
                return toReturn;
            }
        }

        /// <summary>
        /// Runs after InitializeIoC, so the services resolved here already exist.
        /// IApplicationLifecycleManager is not registered in this file and must be available by
        /// this point.
        /// </summary>
        protected override void InitializeLastChance()
        {
            Mvx.ConstructAndRegisterSingleton<IMemoryStore, PhxDroidMemoryStore>();
            Mvx.ConstructAndRegisterSingleton<IPhxBehaviours, PlayTVBehaviours>();
            Mvx.ConstructAndRegisterSingleton<IPeriodicTimerService, PhxPeriodicTimerService>();
            // The timer service is resolved straight after registration so its periods can be set.
            // The same singleton is later passed to the lifecycle manager.
            IPeriodicTimerService tvPeriodicTimerServiceMinTrace = Mvx.Resolve<IPeriodicTimerService>();
            tvPeriodicTimerServiceMinTrace.SetPeriods(PeriodFlags.ElapsedMinute);
            Mvx.ConstructAndRegisterSingleton<IPhxDebugUtils, PhxDroidDebugUtils>();
            IPhxDebugUtils debugUtils = Mvx.Resolve<IPhxDebugUtils>();
            // EPGChangeMessage gets a warning limit of 100 in the debug utilities.
            debugUtils.SetWarningLimitForMessageType(typeof(EPGChangeMessage), 100);
            // These three registrations pass the same singleton instances used elsewhere in the
            // container: the app service, the minute timer and the debug utilities all receive
            // lifecycle callbacks.
            Mvx.Resolve<IApplicationLifecycleManager>().RegisterApplicationLifecycleCallbacks(Mvx.Resolve<IAppService>());
            Mvx.Resolve<IApplicationLifecycleManager>().RegisterApplicationLifecycleCallbacks(tvPeriodicTimerServiceMinTrace);
            Mvx.Resolve<IApplicationLifecycleManager>().RegisterApplicationLifecycleCallbacks(debugUtils);
            // The base call comes last, after every service above is registered and wired.
            base.InitializeLastChance();
        }
        
        /// <summary>
        /// A new serializer is returned on each call, and the framework uses it for navigation
        /// requests.
        /// </summary>
        protected override Cirrious.MvvmCross.ViewModels.IMvxNavigationSerializer CreateNavigationSerializer()
        {
            // Doing this to ensure that requests have explicit types applied, so that subsequent backwards navigation requests deserialise OK.
            return (new PhxNavigationSerializer());
        }

        public override void LoadPlugins(IMvxPluginManager pluginManager)
        {
            // The base plugins load first. EnsurePluginLoaded then makes sure the messenger plugin
            // is loaded, and it has no effect if the plugin is already loaded.
            base.LoadPlugins(pluginManager);
            pluginManager.EnsurePluginLoaded<Cirrious.MvvmCross.Plugins.Messenger.PluginLoader>();
        }

        protected override void InitializeViewModelTypeFinder()
        {
            base.InitializeViewModelTypeFinder();
        }

        /// <summary>
        /// Each factory ties a binding name, as written in layout XML bind expressions, to the
        /// target view type it applies to and to a function that builds the target binding for a
        /// given view.
        /// </summary>
        protected override void  FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
        { 
            // Both image-loading bindings receive the same argument of 240 along with the image
            // view.
            registry.RegisterFactory(new MvxCustomBindingFactory<ImageView>("Picasso", imageView => new Phoenix.Platform.Droid.PicassoImageBinding(imageView, 240)));
            registry.RegisterFactory(new MvxCustomBindingFactory<ImageView>("Glide", imageView => new Phoenix.Platform.Droid.GlideImageBinding(imageView, 240)));
            registry.RegisterFactory(new MvxCustomBindingFactory<TextView>("SW_Text", label => new Phoenix.Platform.Droid.AndroidSimpleTextBinding(label))); 
            // The pin binding is given a string resource id as its format, so the displayed
            // pattern comes from the app's resources.
            registry.RegisterFactory(new MvxCustomBindingFactory<TextView>("SW_Pin", label => new Phoenix.Platform.Droid.PhxTextViewPinBinding(label, Resource.String.genericPinFormat)));
            registry.RegisterFactory(new MvxCustomBindingFactory<TextView>("SW_FormattedText", label => new Phoenix.Platform.Droid.TextViewAndroidFormattedTextBinding(label))); 
            registry.RegisterFactory(new MvxCustomBindingFactory<View>("ClickPreserveEnabled", view => new Phoenix.Platform.Droid.AndroidViewClickBindingPreserveEnabled(view)));
            registry.RegisterFactory(new MvxCustomBindingFactory<ProgressBar>("Progress", view => new Phoenix.Platform.Droid.AndroidProgressBarTargetBinding(view))); 
            registry.RegisterFactory(new MvxCustomBindingFactory<SimpleProgressBar>("SimpleProgress", view => new Phoenix.Platform.Droid.AndroidSimpleProgressBarTargetBinding(view))); 
            registry.RegisterFactory(new MvxCustomBindingFactory<SimpleProgressBar>("AnimatedProgress", view => new Phoenix.Platform.Droid.AndroidAnimatedProgressBarTargetBinding(view)));
            registry.RegisterFactory(new MvxCustomBindingFactory<ImageView>("SW_Image", imageView => new Phoenix.Platform.Droid.AndroidImageViewImageBinding(imageView))); 
            registry.RegisterFactory(new MvxCustomBindingFactory<View>("SW_Color", view => new Phoenix.Platform.Droid.AndroidViewBackgroundColorBinding(view))); 
            registry.RegisterFactory(new MvxCustomBindingFactory<TextView>(Phoenix.Platform.Droid.AndroidTextViewTextColorBinding.BindingName, view => new Phoenix.Platform.Droid.AndroidTextViewTextColorBinding(view)));
            // The four seek-bar bindings share two binding classes. Each passes its own name so
            // one class instance knows which property it is serving, and the name passed must
            // match the registered name.
            registry.RegisterFactory(new MvxCustomBindingFactory<SeekBar>("SeekBarProgress", view => new Phoenix.Platform.Droid.AndroidSeekBarBinding(view, "SeekBarProgress")));
            registry.RegisterFactory(new MvxCustomBindingFactory<SeekBar>("SeekBarUserProgress", view => new Phoenix.Platform.Droid.AndroidSeekBarBinding(view, "SeekBarUserProgress")));
            registry.RegisterFactory(new MvxCustomBindingFactory<SeekBar>("SeekBarStartTouchTracking", view => new Phoenix.Platform.Droid.AndroidSeekBarTouchTrackingBinding(view, "SeekBarStartTouchTracking")));
            registry.RegisterFactory(new MvxCustomBindingFactory<SeekBar>("SeekBarEndTouchTracking", view => new Phoenix.Platform.Droid.AndroidSeekBarTouchTrackingBinding(view, "SeekBarEndTouchTracking")));
            registry.RegisterFactory(new MvxCustomBindingFactory<ImageView>("SW_AnimatedImage", imageView => new Phoenix.Platform.Droid.AndroidAnimatedImageViewImageBinding(imageView))); 
            registry.RegisterFactory(new MvxCustomBindingFactory<View>(Phoenix.Platform.Droid.AndroidAnimatedVisibilityBinding.BindingName, view => new Phoenix.Platform.Droid.AndroidAnimatedVisibilityBinding(view))); 
            registry.RegisterFactory(new MvxCustomBindingFactory<View>("SW_Focus", view => new Phoenix.Platform.Droid.AndroidFocusBinding(view)));
            registry.RegisterFactory(new MvxCustomBindingFactory<TextView>("SW_TextVisibility", view => new Phoenix.Platform.Droid.AndroidTextWithVisibilityBinding(view)));
            registry.RegisterFactory(new MvxCustomBindingFactory<TextView>("SW_TextSwitcher", view => new Phoenix.Platform.Droid.AndroidTextSwitcherTextBinding(view)));
            registry.RegisterFactory(new MvxCustomBindingFactory<View>("ViewIndex", view => new Phoenix.Platform.Droid.ViewIndexBinding(view)));

            // The base call adds the framework's standard target factories after the custom ones.
            base.FillTargetFactories(registry);
        }
    }
}
