using System;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using MvvmCross.Plugins.Messenger;

namespace Phoenix.Core
{
    /// <summary>
    /// Base of the app classes. <see cref="Initialize"/> makes the platform's own registrations
    /// that the app classes resolve but never make themselves: the messenger, the view model
    /// loader, the navigation service, the resource tracker, alarms, archives and the HTTP client factory (each only when
    /// the platform setup has not registered one already), then lets the app adjust the
    /// behaviour flags (<see cref="SetupAppBehaviour"/>).
    /// The app fills the flow factory through <see cref="FillFlowFactory"/>.
    /// </summary>
    public partial class BaseApp : MvxApplication
    {
        private static readonly IPhxNativeExceptionHandler TraceExceptionHandler = new TracingExceptionHandler();

        /// <summary>
        /// The registered <see cref="IPhxNativeExceptionHandler"/>, or one that traces the exception
        /// when the platform registered none.
        /// </summary>
        protected static IPhxNativeExceptionHandler ExceptionHandler
        {
            get
            {
                IPhxNativeExceptionHandler handler;
                return Mvx.TryResolve(out handler) ? handler : TraceExceptionHandler;
            }
        }

        public override void Initialize()
        {
            base.Initialize();

            // The messenger plugin registers IMvxMessenger unless the setup already has one.
            PluginLoader.Instance.EnsureLoaded();

            if (!Mvx.CanResolve<IMvxViewModelLoader>())
            {
                Mvx.RegisterSingleton<IMvxViewModelLoader>(new MvxViewModelLoader(this));
            }

            // The platform setup normally registers its navigation service before the app
            // initializes; otherwise one service answers all three navigation contracts.
            if (!Mvx.CanResolve<IPhxNavigationService>())
            {
                var navigationService = new NavigationService();
                Mvx.RegisterSingleton<IPhxNavigationService>(navigationService);
                Mvx.RegisterSingleton<INavigationService>(navigationService);
                if (!Mvx.CanResolve<IMvxNavigationService>())
                {
                    Mvx.RegisterSingleton<IMvxNavigationService>(navigationService);
                }
            }
            else if (!Mvx.CanResolve<INavigationService>())
            {
                Mvx.RegisterSingleton<INavigationService>(Mvx.Resolve<IPhxNavigationService>());
            }

            // Platform services that every platform shares, unless the setup brings its own.
            if (!Mvx.CanResolve<IPhxResourceTracker>())
            {
                Mvx.LazyConstructAndRegisterSingleton<IPhxResourceTracker, PhxResourceTracker>();
            }
            if (!Mvx.CanResolve<ITimeService>())
            {
                Mvx.LazyConstructAndRegisterSingleton<ITimeService, PhxTimeService>();
            }
            if (!Mvx.CanResolve<IArchiveService>())
            {
                Mvx.LazyConstructAndRegisterSingleton<IArchiveService, PhxArchiveService>();
            }
            if (!Mvx.CanResolve<IHttpClientFactory>())
            {
                Mvx.LazyConstructAndRegisterSingleton<IHttpClientFactory, BaseHttpClientFactory>();
            }

            // The app's services read the behaviour flags as they are made; a setup that brings its
            // own behaviours later (after the app has initialized) replaces these.
            if (!Mvx.CanResolve<IPhxBehaviours>())
            {
                Mvx.RegisterSingleton<IPhxBehaviours>(new PhxBehaviours());
            }

            SetupAppBehaviour(Mvx.Resolve<IPhxBehaviours>());
        }

        /// <summary>
        /// Registers the app's flow workers; called once, when the flow factory is first resolved.
        /// The platform itself registers none.
        /// </summary>
        protected virtual void FillFlowFactory(IFlowFactory flowFactory)
        {
            if (flowFactory == null)
            {
                throw new ArgumentNullException(nameof(flowFactory));
            }
        }

        /// <summary>Sets the app's behaviour flags; the platform sets none of its own.</summary>
        protected virtual void SetupAppBehaviour(IPhxBehaviours behaviours)
        {
            if (behaviours == null)
            {
                throw new ArgumentNullException(nameof(behaviours));
            }
        }

        private sealed class TracingExceptionHandler : IPhxNativeExceptionHandler
        {
            public void LogException(Exception exception)
            {
                MvxTrace.Error("Exception: {0}", exception);
            }

            public void HandleException(Exception exception)
            {
                MvxTrace.Error("Unhandled exception: {0}", exception);
            }
        }
    }
}
