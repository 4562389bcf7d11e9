// Stand-in for MvvmCross 5 (MvvmCross.Droid.Platform, with MvvmCross.Core.Platform's MvxSetup):
// MvxAndroidSetup, the app's setup: the steps that start MvvmCross on Android, each a hook that an
// app's Setup overrides.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding;
using MvvmCross.Binding.Binders;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Binding.Droid.Binders;
using MvvmCross.Binding.Droid.Target;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Droid.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.Converters;
using MvvmCross.Platform.Core;
using MvvmCross.Platform.Droid.Platform;
using MvvmCross.Platform.IoC;
using MvvmCross.Platform.Logging;
using MvvmCross.Platform.Platform;
using MvvmCross.Platform.Plugins;

namespace MvvmCross.Droid.Platform
{
    /// <summary>
    /// <see cref="InitializePrimary"/> (on the main thread): IoC, log provider, first chance, debug
    /// trace, the activities' lifetime monitor. <see cref="InitializeSecondary"/> (off the main thread
    /// from a splash screen): plugins (the messenger), the app (created, plugins), the view model
    /// loader and navigation service, the navigation routes, the app's Initialize, bootstrap actions,
    /// the views container, the presenter and view dispatcher (also the main-thread dispatcher), the
    /// view model type finder, the view lookup, then last chance, which starts the binding
    /// (MvxBindingBuilder, value converters, target bindings, binding names).
    /// </summary>
    public abstract class MvxAndroidSetup
    {
        protected MvxAndroidSetup(Context applicationContext)
        {
            ApplicationContext = applicationContext;
        }

        public Context ApplicationContext { get; }

        public virtual void Initialize()
        {
            InitializePrimary();
            InitializeSecondary();
        }

        public virtual void InitializePrimary()
        {
            InitializeIoC();
            var logProvider = CreateLogProvider();
            if (logProvider != null)
            {
                Mvx.RegisterSingleton(logProvider);
            }

            InitializeFirstChance();
            var trace = CreateDebugTrace();
            if (trace != null)
            {
                Mvx.RegisterSingleton(trace);
            }

            InitializePlatformServices();
        }

        public virtual void InitializeSecondary()
        {
            var pluginManager = CreatePluginManager();
            Mvx.RegisterSingleton(pluginManager);
            LoadPlugins(pluginManager);

            var app = CreateApp();
            app.LoadPlugins(pluginManager);
            Mvx.RegisterSingleton(app);
            Mvx.RegisterSingleton<IMvxViewModelLocatorCollection>(app);
            InitializeNavigationService(app);
            LoadNavigationServiceRoutes();
            app.Initialize();
            PerformBootstrapActions();

            Mvx.RegisterSingleton(CreateViewsContainer(ApplicationContext));
            var dispatcher = CreateViewDispatcher();
            Mvx.RegisterSingleton(dispatcher);
            Mvx.RegisterSingleton<IMvxMainThreadDispatcher>(dispatcher);
            InitializeViewModelTypeFinder();
            InitializeViewLookup();
            InitializeLastChance();
        }

        protected virtual void InitializeIoC()
        {
            var provider = CreateIocProvider();
            provider.RegisterSingleton(provider);
        }

        protected virtual IMvxIoCProvider CreateIocProvider()
        {
            return MvxSimpleIoCContainer.Initialize();
        }

        /// <summary>The log provider to register; none by default.</summary>
        protected virtual IMvxLogProvider CreateLogProvider()
        {
            return null;
        }

        /// <summary>The trace to register (IMvxTrace); none by default, so traces go to the debug output.</summary>
        protected virtual IMvxTrace CreateDebugTrace()
        {
            return null;
        }

        protected virtual void InitializeFirstChance()
        {
        }

        /// <summary>Registers the lifetime monitor, which is the current top activity.</summary>
        protected virtual void InitializePlatformServices()
        {
            var monitor = new MvxAndroidLifetimeMonitor();
            Mvx.RegisterSingleton(monitor);
            Mvx.RegisterSingleton<IMvxAndroidCurrentTopActivity>(monitor);
        }

        protected virtual IMvxPluginManager CreatePluginManager()
        {
            return new MvxPluginManager();
        }

        /// <summary>Loads the plugins the setup needs: the messenger.</summary>
        public virtual void LoadPlugins(IMvxPluginManager pluginManager)
        {
            pluginManager.EnsurePluginLoaded<MvvmCross.Plugins.Messenger.PluginLoader>();
        }

        protected abstract IMvxApplication CreateApp();

        /// <summary>Registers the view model loader and the navigation service (before the app initializes).</summary>
        protected virtual IMvxNavigationService InitializeNavigationService(IMvxViewModelLocatorCollection collection)
        {
            var loader = CreateViewModelLoader(collection);
            Mvx.RegisterSingleton(loader);
            var navigationService = new MvxNavigationService(loader);
            Mvx.RegisterSingleton<IMvxNavigationService>(navigationService);
            return navigationService;
        }

        protected virtual IMvxViewModelLoader CreateViewModelLoader(IMvxViewModelLocatorCollection collection)
        {
            return new MvxViewModelLoader(collection);
        }

        /// <summary>Loads the navigation service's URL routes; the stand-in's service has none to load.</summary>
        protected virtual void LoadNavigationServiceRoutes()
        {
        }

        /// <summary>Runs the IMvxBootstrapAction classes of the view assemblies.</summary>
        protected virtual void PerformBootstrapActions()
        {
            foreach (var type in GetViewAssemblies().Distinct().SelectMany(a => a.CreatableTypes())
                         .Where(t => typeof(IMvxBootstrapAction).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null))
            {
                ((IMvxBootstrapAction)Activator.CreateInstance(type)).Run();
            }
        }

        protected virtual IMvxAndroidViewsContainer CreateViewsContainer(Context applicationContext)
        {
            return new MvxAndroidViewsContainer(applicationContext);
        }

        /// <summary>Creates the presenter (registered as IMvxAndroidViewPresenter and IMvxViewPresenter) and the dispatcher over it.</summary>
        protected virtual IMvxViewDispatcher CreateViewDispatcher()
        {
            var presenter = CreateViewPresenter();
            Mvx.RegisterSingleton(presenter);
            Mvx.RegisterSingleton<IMvxViewPresenter>(presenter);
            return new MvxAndroidViewDispatcher(presenter);
        }

        protected virtual IMvxAndroidViewPresenter CreateViewPresenter()
        {
            return new MvxAndroidViewPresenter(AndroidViewAssemblies);
        }

        /// <summary>Registers the finder of a view's view model type (its ViewModel property, else its name).</summary>
        protected virtual void InitializeViewModelTypeFinder()
        {
            Mvx.RegisterSingleton(new MvxViewModelTypeFinder(GetViewModelAssemblies()));
        }

        /// <summary>Fills the views container with the views of the view assemblies, by their view model types.</summary>
        protected virtual void InitializeViewLookup()
        {
            var lookup = new Dictionary<Type, Type>();
            foreach (var viewType in GetViewAssemblies().Distinct().SelectMany(a => a.CreatableTypes())
                         .Where(t => typeof(IMvxAndroidView).IsAssignableFrom(t) || typeof(Views.Fragments.IMvxFragmentView).IsAssignableFrom(t)))
            {
                var viewModelType = MvxViewModelTypeFinder.Find(viewType);
                if (viewModelType == null)
                {
                    continue;
                }

                if (lookup.TryGetValue(viewModelType, out var shown))
                {
                    MvxTrace.Warning("{0} and {1} both show {2}; {0} is used", shown.Name, viewType.Name, viewModelType.Name);
                    continue;
                }

                lookup[viewModelType] = viewType;
            }

            Mvx.Resolve<IMvxAndroidViewsContainer>().AddAll(lookup);
        }

        protected virtual void InitializeLastChance()
        {
            InitializeBindingBuilder();
        }

        /// <summary>Registers the binding services and fills their registries.</summary>
        protected virtual void InitializeBindingBuilder()
        {
            new MvxBindingBuilder().DoRegistration();
            FillValueConverters(Mvx.Resolve<IMvxValueConverterRegistry>());
            FillTargetFactories(Mvx.Resolve<IMvxTargetBindingFactoryRegistry>());
            FillBindingNames(Mvx.Resolve<IMvxBindingNameRegistry>());
            Mvx.RegisterSingleton(new MvxViewNamespaceAbbreviations(ViewNamespaceAbbreviations));
        }

        protected virtual void FillValueConverters(IMvxValueConverterRegistry registry)
        {
            registry.Fill(ValueConverterAssemblies);
            registry.Fill(ValueConverterHolders);
        }

        /// <summary>
        /// The Android target bindings: TextView Text (two-way on an EditText), View Visibility,
        /// Visible, Hidden, Click and LongClick (to commands, enabled while they can execute),
        /// CompoundButton Checked (two-way), ImageView DrawableId. Other names bind to properties
        /// and events.
        /// </summary>
        protected virtual void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
        {
            registry.RegisterFactory(new MvxCustomBindingFactory<TextView>("Text", view => new MvxTextViewTextTargetBinding(view)));
            registry.RegisterFactory(new MvxCustomBindingFactory<View>("Visibility", view => new MvxViewVisibilityTargetBinding(view)));
            registry.RegisterFactory(new MvxCustomBindingFactory<View>("Visible", view => new MvxViewVisibleTargetBinding(view, false)));
            registry.RegisterFactory(new MvxCustomBindingFactory<View>("Hidden", view => new MvxViewVisibleTargetBinding(view, true)));
            registry.RegisterFactory(new MvxCustomBindingFactory<View>("Click", view => new MvxViewClickBinding(view)));
            registry.RegisterFactory(new MvxCustomBindingFactory<View>("LongClick", view => new MvxViewClickBinding(view, true)));
            registry.RegisterFactory(new MvxCustomBindingFactory<CompoundButton>("Checked", view => new MvxCompoundButtonCheckedTargetBinding(view)));
            registry.RegisterFactory(new MvxCustomBindingFactory<ImageView>("DrawableId", view => new MvxImageViewDrawableTargetBinding(view)));
        }

        /// <summary>The target of a binding that names none: a view's Click, a text view's Text, a button's Click, a compound button's Checked, a recycler view's ItemsSource.</summary>
        protected virtual void FillBindingNames(IMvxBindingNameRegistry registry)
        {
            registry.AddOrOverwrite(typeof(View), "Click");
            registry.AddOrOverwrite(typeof(TextView), "Text");
            registry.AddOrOverwrite(typeof(Button), "Click");
            registry.AddOrOverwrite(typeof(CompoundButton), "Checked");
            registry.AddOrOverwrite(typeof(MvxRecyclerView), "ItemsSource");
        }

        /// <summary>The view model and view assemblies (a List, which overrides may extend).</summary>
        protected virtual IEnumerable<Assembly> ValueConverterAssemblies
        {
            get
            {
                var assemblies = new List<Assembly>();
                assemblies.AddRange(GetViewModelAssemblies());
                assemblies.AddRange(GetViewAssemblies());
                return assemblies;
            }
        }

        /// <summary>Classes whose static converter fields and properties are registered by name.</summary>
        protected virtual List<Type> ValueConverterHolders => new List<Type>();

        /// <summary>The assemblies whose views layouts name (a List, which overrides may extend).</summary>
        protected virtual IEnumerable<Assembly> AndroidViewAssemblies => new List<Assembly>
        {
            typeof(View).Assembly,
            typeof(MvxRecyclerView).Assembly,
            GetType().Assembly,
        };

        /// <summary>Short namespaces that layouts may put before a class name ("Mvx.MvxSomething").</summary>
        protected virtual IDictionary<string, string> ViewNamespaceAbbreviations => new Dictionary<string, string>
        {
            { "Mvx", "MvvmCross.Binding.Droid.Views" },
        };

        /// <summary>The app's assembly (a List).</summary>
        protected virtual IEnumerable<Assembly> GetViewModelAssemblies()
        {
            return new List<Assembly> { Mvx.Resolve<IMvxApplication>().GetType().Assembly };
        }

        /// <summary>The setup's assembly (a List).</summary>
        protected virtual IEnumerable<Assembly> GetViewAssemblies()
        {
            return new List<Assembly> { GetType().Assembly };
        }
    }
}
