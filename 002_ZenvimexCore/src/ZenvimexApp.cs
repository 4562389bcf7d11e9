/*
 * Sets up the app at startup: Initialize runs the base setup, sends exceptions from unobserved
 * tasks to logging and, when an app domain wrapper is registered, sends unhandled exceptions to
 * the exception handler. It then registers one Akavache-backed cache service, and view models are
 * found through a PhxViewModelLocator.
 */
using Phoenix.Core;

using System;
using System.Threading.Tasks;

using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.CrossCore;

namespace Zenvimex.Core
{
    public class ZenvimexApp : Phoenix.Core.BaseApp
    {
        public const string SECRET_USERNAME_ID = "savedusername";
        public const string SECRET_PASSWORD_ID = "savedpassword";
        public const string SECRET_PASSWORD_DOMAIN = "au.com.zenvimex";

        private static void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            // Marking the exception observed keeps the runtime from treating it as unhandled when
            // the task is finalized, so it is only logged.
            e.SetObserved();
            ExceptionHandler.LogException(e.Exception);
        }

        private void App_UnhandledException(object sender, UnhandledExceptionWrapperArgs e)
        {
            ExceptionHandler.HandleException(e.Exception);
        }

        public override void Initialize()
        {
            base.Initialize();

            // Wire up exception processing for the app
            TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;
            IAppDomainWrapper app;

            // The wrapper may not be registered; when it is missing, unhandled exceptions get no
            // handler here.
            if (Mvx.TryResolve<IAppDomainWrapper>(out app))
            {
                app.UnhandledException += App_UnhandledException;
            }

            Mvx.ConstructAndRegisterSingleton<ICacheService, AkavacheCacheService>();
        }

        //! Creates the default view model locator.
        protected override Cirrious.MvvmCross.ViewModels.IMvxViewModelLocator CreateDefaultViewModelLocator()
        {
            return new PhxViewModelLocator();
        }
    }
}
