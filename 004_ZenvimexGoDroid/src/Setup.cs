/*
 * Configures app startup on Android by extending what the base setup produces: it adds this app's
 * assemblies to the lists searched for view models, views and value converters, changes how the
 * login and browser screens are presented, and registers app services in the MvvmCross container.
 * Each override calls its base first and then adds to or adjusts the result, so the base defaults
 * stay in place. The splash finder and typeface store are registered as factories, so those
 * objects are built on first resolve rather than during setup.
 */
using System.Collections.Generic;
using System.Reflection;
using Zenvimex.Core;
using Zenvimex.Go.Core;
using MvvmCross.Droid.Views.Attributes;
using Phoenix.Core;
using Phoenix.Platform.Droid;
using Phoenix.Platform.Droid.Client;

namespace Zenvimex.Go.Droid
{
    public class Setup : PhxDroidSetup<ZenvimexApp>
    {
        protected override IEnumerable<Assembly> GetViewModelAssemblies()
        {
            // The cast requires the base to return a List<Assembly>; any other collection type
            // throws InvalidCastException here, and the list is changed in place rather than
            // copied.
            var assemblies = (List<Assembly>)base.GetViewModelAssemblies();
            assemblies.Add(typeof(ZenvimexApp).Assembly);
            return assemblies;
        }

        protected override IEnumerable<Assembly> GetViewAssemblies()
        {
            // Same List cast as above; this app's assembly is appended so its views are found
            // alongside the base's.
            var assemblies = (List<Assembly>)base.GetViewAssemblies();
            assemblies.Add(typeof(Setup).Assembly);
            return assemblies;
        }

        protected override IEnumerable<Assembly> ValueConverterAssemblies
        {
            get
            {
                // If LinkerPleaseInclude and ZenvimexApp live in one assembly, that assembly ends
                // up in the list twice.
                var assemblies = (List < Assembly>) base.ValueConverterAssemblies;
                assemblies.Add(typeof(LinkerPleaseInclude).Assembly);
                assemblies.Add(typeof(ZenvimexApp).Assembly);
                return assemblies;
            }
        }

        protected override void SetupCustomPresenter(PhxAndroidPresenter presenter)
        {
            base.SetupCustomPresenter(presenter);

            // Login is shown as a fading fragment in the overlay container instead of its default
            // presentation; so is the browser that it opens (sign-up, forgotten details), above it.
            MvxFragmentPresentationAttribute attr = CreateFadeFragmentPresentation(typeof(PhxModalStackViewModel), Resource.Layout.content_overlaycontainer, true);
            // Both view models share the same attribute instance, so they are presented
            // identically.
            presenter.SetOverrideAttribute<LoginViewModel>(attr);
            presenter.SetOverrideAttribute<Zenvimex.Core.ViewModels.BrowserViewModel>(attr);
        }

        protected override void RegisterDefaultSetupDependencies(MvvmCross.Platform.IoC.IMvxIoCProvider iocProvider)
        {
            base.RegisterDefaultSetupDependencies(iocProvider);

            // Set after the base registrations, so code that runs inside the base call does not
            // see this value.
            PhxConfiguration.Instance.Set("app.deviceidsecretstorekey", "com.foxtelgo.deviceIdentifier_v2", setStatic: true);

            MvvmCross.Platform.Mvx.RegisterSingleton<IApplicationProperties>(new GoDroidApplicationProperties());
            // The cast service is only constructed when something first resolves ICastService.
            MvvmCross.Platform.Mvx.LazyConstructAndRegisterSingleton<ICastService, StubCastService>();

            // The factory runs once, on first resolve, and its finder is reused afterwards.
            MvvmCross.Platform.Mvx.RegisterSingleton<IPhxSplashViewTypeFinder>(() => new PhxSplashViewTypeFinder(typeof(GoSplashView)));

            MvvmCross.Platform.Mvx.RegisterSingleton<IPhxTypefaceStore>(() =>
            {
                // A fresh store is filled once by this factory; later resolves return the same
                // filled instance.
                IPhxTypefaceStore typefaceStore = new PhxTypefaceStore();

                // "default" resolves to the regular face, so text with no named font uses
                // ZenvimexText-Regular.otf.
                typefaceStore.SetAlias("default", "ZenvimexText-Regular.otf");
                // Each alias maps a font name to a bundled .otf file, so a lookup by either name
                // loads the same file.
                typefaceStore.SetAlias("ZenvimexText-Regular", "ZenvimexText-Regular.otf");
                typefaceStore.SetAlias("ZenvimexText-Bold", "ZenvimexText-Bold.otf");
                typefaceStore.SetAlias("ZenvimexText-RegularItalic", "ZenvimexText-RegularItalic.otf");
                typefaceStore.SetAlias("ZenvimexText-RegularItalicNegative", "ZenvimexText-RegularItalicNegative.otf");
                typefaceStore.SetAlias("ZenvimexText-RegularNegative", "ZenvimexText-RegularNegative.otf");
                typefaceStore.SetAlias("ZenvimexText-BoldItalic", "ZenvimexText-BoldItalic.otf");
                typefaceStore.SetAlias("ZenvimexText-BoldItalicNegative", "ZenvimexText-BoldItalicNegative.otf");
                typefaceStore.SetAlias("ZenvimexText-BoldNegative", "ZenvimexText-BoldNegative.otf");

                // AppText aliases map to the same files as the Zenvimex names, so either name
                // yields the same typeface.
                typefaceStore.SetAlias("AppText-Regular", "ZenvimexText-Regular.otf");
                typefaceStore.SetAlias("AppText-Bold", "ZenvimexText-Bold.otf");
                typefaceStore.SetAlias("AppText-RegularItalic", "ZenvimexText-RegularItalic.otf");
                typefaceStore.SetAlias("AppText-RegularItalicNegative", "ZenvimexText-RegularItalicNegative.otf");
                typefaceStore.SetAlias("AppText-RegularNegative", "ZenvimexText-RegularNegative.otf");
                typefaceStore.SetAlias("AppText-BoldItalic", "ZenvimexText-BoldItalic.otf");
                typefaceStore.SetAlias("AppText-BoldItalicNegative", "ZenvimexText-BoldItalicNegative.otf");
                typefaceStore.SetAlias("AppText-BoldNegative", "ZenvimexText-BoldNegative.otf");

                return typefaceStore;
            });
        }
        protected override void InitializeSecurityFeatures()
        {
            // Base security setup runs first, and the RSS service is registered only after it
            // completes.
            base.InitializeSecurityFeatures();
            // The existing shared Instance is registered, so every resolve returns that same
            // object.
            MvvmCross.Platform.Mvx.RegisterSingleton<IPhxRssService>(GoDroidRssService.Instance);
        }
    }
}
