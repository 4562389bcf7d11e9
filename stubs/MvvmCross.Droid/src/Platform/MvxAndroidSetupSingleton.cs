// Stand-in for MvvmCross 5 (MvvmCross.Droid.Platform): MvxAndroidSetupSingleton, the one setup of the
// process: made on first use from the app's MvxAndroidSetup class, initialized once (at once by
// EnsureInitialized, or half off the main thread when a splash screen starts it).
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.Content;
using MvvmCross.Droid.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using MvvmCross.Platform.Exceptions;
using MvvmCross.Platform.IoC;
using MvvmCross.Platform.Platform;

namespace MvvmCross.Droid.Platform
{
    public class MvxAndroidSetupSingleton : MvxSingleton<MvxAndroidSetupSingleton>
    {
        private static readonly object LockObject = new object();
        private static Type _registeredSetupType;

        private readonly MvxAndroidSetup _setup;
        private bool _initializationStarted;
        private bool _initialized;
        private Task _secondaryInitialization;
        private IMvxAndroidSplashScreenActivity _currentSplashScreen;

        protected MvxAndroidSetupSingleton(MvxAndroidSetup setup)
        {
            _setup = setup;
        }

        /// <summary>
        /// The singleton, made with the setup class of the app: the concrete MvxAndroidSetup in the
        /// application class's assembly, else the only one (or the one named Setup) loaded; made
        /// with its (Context) constructor, else its parameterless one.
        /// </summary>
        public static MvxAndroidSetupSingleton EnsureSingletonAvailable(Context applicationContext)
        {
            lock (LockObject)
            {
                return Instance ?? new MvxAndroidSetupSingleton(CreateSetup(applicationContext));
            }
        }

        /// <summary>
        /// The setup class that the next singleton is made with (an application class names its
        /// own), instead of the one found.
        /// </summary>
        public static void RegisterSetupType(Type setupType)
        {
            _registeredSetupType = setupType;
        }

        /// <summary>Initializes the setup unless it is; waits for a splash screen's initialization that is running.</summary>
        public virtual void EnsureInitialized()
        {
            Task running;
            lock (LockObject)
            {
                if (_initialized)
                {
                    return;
                }

                running = _secondaryInitialization;
                if (running == null && _initializationStarted)
                {
                    throw new MvxException("The setup failed to initialize, or its initialization was re-entered");
                }

                _initializationStarted = true;
            }

            if (running != null)
            {
                MvxTrace.Trace("Waiting for the splash screen's initialization of the setup");
                running.GetAwaiter().GetResult();
                return;
            }

            _setup.Initialize();
            lock (LockObject)
            {
                _initialized = true;
            }
        }

        /// <summary>
        /// From a splash screen: the first call runs the primary initialization here and the
        /// secondary one on a worker thread, then tells the current splash screen on the main thread;
        /// a later call (once initialized) tells this splash screen at once.
        /// </summary>
        public virtual void InitializeFromSplashScreen(IMvxAndroidSplashScreenActivity splashScreen)
        {
            lock (LockObject)
            {
                _currentSplashScreen = splashScreen;
                if (_initializationStarted && !_initialized)
                {
                    return;
                }

                _initializationStarted = true;
            }

            if (_initialized)
            {
                splashScreen.InitializationComplete();
                return;
            }

            _setup.InitializePrimary();
            lock (LockObject)
            {
                _secondaryInitialization = Task.Run(InitializeSecondary);
            }
        }

        public virtual void RemoveSplashScreen(IMvxAndroidSplashScreenActivity splashScreen)
        {
            lock (LockObject)
            {
                if (ReferenceEquals(_currentSplashScreen, splashScreen))
                {
                    _currentSplashScreen = null;
                }
            }
        }

        private void InitializeSecondary()
        {
            try
            {
                _setup.InitializeSecondary();
            }
            catch (Exception ex)
            {
                MvxTrace.Error("The setup failed to initialize: {0}", ex);
                throw;
            }

            // Done is told on the main thread, where a splash screen's later calls come: the current
            // splash screen hears it once.
            Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(() =>
            {
                IMvxAndroidSplashScreenActivity splashScreen;
                lock (LockObject)
                {
                    _initialized = true;
                    splashScreen = _currentSplashScreen;
                }

                splashScreen?.InitializationComplete();
            });
        }

        private static MvxAndroidSetup CreateSetup(Context applicationContext)
        {
            var setupTypes = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
                .SelectMany(a => a.CreatableTypes()).Where(t => typeof(MvxAndroidSetup).IsAssignableFrom(t)).ToList();
            var appAssembly = applicationContext?.GetType().Assembly;
            var setupType = System.Threading.Interlocked.Exchange(ref _registeredSetupType, null)
                ?? setupTypes.FirstOrDefault(t => t.Assembly == appAssembly)
                ?? (setupTypes.Count == 1 ? setupTypes[0] : setupTypes.FirstOrDefault(t => t.Name == "Setup"))
                ?? throw new MvxException("No MvxAndroidSetup class to make the setup from (found " + setupTypes.Count + ")");
            var withContext = setupType.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(Context) }, null);
            return (MvxAndroidSetup)(withContext != null ? withContext.Invoke(new object[] { applicationContext }) : Activator.CreateInstance(setupType, true));
        }
    }
}
