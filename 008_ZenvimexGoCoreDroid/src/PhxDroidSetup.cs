using System.Collections.Generic;
using System.Reflection;
using Android.App;
using MvvmCross.Binding.Binders;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.Converters;
using MvvmCross.Platform.IoC;
using Phoenix.Core;
using Zenvimex.Go.Core.Droid;

namespace Phoenix.Platform.Droid.Client
{
    /// <summary>
    /// The platform's setup of an app, the name that the app's head derives from: it is
    /// <see cref="ZenvimexDroidSetup"/> (presenter rules, services, players, push, cast, bindings)
    /// for the app class <typeparamref name="TApplication"/>, made with the application's context.
    /// After the IoC registrations come the platform's defaults, which the app may replace
    /// (<see cref="RegisterDefaultSetupDependencies"/>: the HTTP client factory, the behaviours),
    /// then its security features (<see cref="InitializeSecurityFeatures"/>). Its views are the
    /// head's and ZenvimexDroidSetup's part's; converters keep the first assembly's of a name.
    /// </summary>
    public abstract class PhxDroidSetup<TApplication> : ZenvimexDroidSetup
        where TApplication : class, IMvxApplication, new()
    {
        protected PhxDroidSetup() : base(Application.Context)
        {
        }

        protected override IMvxApplication CreateApp()
        {
            return new TApplication();
        }

        protected override void InitializeIoC()
        {
            base.InitializeIoC();
            RegisterDefaultSetupDependencies(Mvx.Resolve<IMvxIoCProvider>());
            InitializeSecurityFeatures();
        }

        protected virtual void RegisterDefaultSetupDependencies(IMvxIoCProvider iocProvider)
        {
            iocProvider.RegisterSingleton<IHttpClientFactory>(new BaseHttpClientFactory());
            iocProvider.RegisterSingleton<IPhxBehaviours>(new PhxBehaviours());
        }

        /// <summary>Registers the app's device security checks; the platform has none of its own.</summary>
        protected virtual void InitializeSecurityFeatures()
        {
        }

        protected override IEnumerable<Assembly> GetViewAssemblies()
        {
            var assemblies = (List<Assembly>)base.GetViewAssemblies();
            assemblies.Add(typeof(ZenvimexDroidSetup).Assembly);
            return assemblies;
        }

        protected override void FillValueConverters(IMvxValueConverterRegistry registry)
        {
            registry.Fill(new PhxValueConverterRegistryFiller(), ValueConverterAssemblies);
            registry.Fill(ValueConverterHolders);
        }
    }
}
