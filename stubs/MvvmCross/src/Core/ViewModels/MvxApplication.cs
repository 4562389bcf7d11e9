// Stand-in for MvvmCross 5 (MvvmCross.Core.ViewModels): MvxApplication, the base of the app class
// (registrations in Initialize, the app start, the view model locator).
using System;
using System.Collections.Generic;
using System.Reflection;
using MvvmCross.Platform;
using MvvmCross.Platform.IoC;
using MvvmCross.Platform.Plugins;

namespace MvvmCross.Core.ViewModels
{
    public class MvxApplication : IMvxApplication
    {
        private readonly object _locatorLock = new object();
        private IMvxViewModelLocator _defaultLocator;

        /// <summary>Loads the plugins the app needs; the base app needs none.</summary>
        public virtual void LoadPlugins(IMvxPluginManager pluginManager)
        {
        }

        /// <summary>Makes the app's registrations; the base app has none.</summary>
        public virtual void Initialize()
        {
        }

        public virtual IMvxViewModelLocator FindViewModelLocator(MvxViewModelRequest request)
        {
            return DefaultLocator;
        }

        /// <summary>The locator made once by <see cref="CreateDefaultViewModelLocator"/>.</summary>
        protected IMvxViewModelLocator DefaultLocator
        {
            get
            {
                lock (_locatorLock)
                {
                    return _defaultLocator ?? (_defaultLocator = CreateDefaultViewModelLocator());
                }
            }
        }

        protected virtual IMvxViewModelLocator CreateDefaultViewModelLocator()
        {
            return new MvxDefaultViewModelLocator();
        }

        /// <summary>The app starts by showing a <typeparamref name="TViewModel"/>.</summary>
        protected void RegisterAppStart<TViewModel>()
            where TViewModel : IMvxViewModel
        {
            Mvx.ConstructAndRegisterSingleton<IMvxAppStart, MvxAppStart<TViewModel>>();
        }

        protected void RegisterAppStart(IMvxAppStart appStart)
        {
            Mvx.RegisterSingleton(appStart);
        }

        /// <summary>The creatable classes of the app's own assembly (the most derived app class's).</summary>
        protected IEnumerable<Type> CreatableTypes()
        {
            return CreatableTypes(GetType().Assembly);
        }

        protected IEnumerable<Type> CreatableTypes(Assembly assembly)
        {
            return assembly.CreatableTypes();
        }
    }
}
