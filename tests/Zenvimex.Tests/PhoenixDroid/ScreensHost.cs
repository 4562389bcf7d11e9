/*
 * Starts a small app inside an ActivityThread on the test's thread and gives tests ways to drive
 * it. The constructor clears the MvvmCross singletons, gives the process its own temporary data
 * directory, registers the lifecycle manager and creates the setup through SetupSingleton. It then
 * starts Splash and pumps the main queue until MainScreen is on top. ScreensSetup wires the
 * navigation service, loader, presenter and overrides, ScreensApp maps routes to decks, and the
 * activities and pages below are the views those routes open. Navigate, Close and Wait pump the
 * queue until a navigation task completes, and Dispose clears the singletons and restores the
 * synchronization context.
 */
using System;
using System.Collections.Generic;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Platform;
using MvvmCross.Droid.Views;
using MvvmCross.Droid.Views.Attributes;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using Phoenix.Core;
using Phoenix.Platform.Droid;
using Xunit;
using Fragment = Android.Support.V4.App.Fragment;

namespace Zenvimex.Tests.PhoenixDroid
{
    /// <summary>
    /// A small app on the platform, set up as the apps' setups do (the platform's navigation
    /// service, loader and presenter with the setup's override attributes): a main screen with a
    /// deck of pages, modal pages hosted in a modal stack, a dialog, and a page that embeds a
    /// player. Its process runs on the test's thread, started from its splash, with the platform's
    /// lifecycle manager registered as the apps' delegates register it.
    /// </summary>
    public sealed class ScreensHost : IDisposable
    {
        /// <summary>
        /// Id of the frame every FramedScreen uses as its content; the page attributes and the
        /// Modal attribute name this id, so all of them have to agree on it.
        /// </summary>
        public const int ContentId = 0x7f0b0001;

        /// <summary>
        /// Captured when the host is made, so Dispose can give the test thread back the context it
        /// had before the host ran.
        /// </summary>
        readonly SynchronizationContext _previous = SynchronizationContext.Current;

        public ScreensHost()
        {
            // Clearing first keeps singletons from an earlier host from being resolved by this
            // app's setup.
            MvxSingleton.ClearAllSingletons();
            Process = new ActivityThread();
            // A fresh directory per host keeps stored files, such as the shared preferences the
            // push test reads, from carrying over between tests.
            Process.DataDirectory = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "screens-" + Guid.NewGuid().ToString("N"));
            Process.Start(typeof(ScreensHost).Assembly);

            // As the apps' delegates do when the application is created.
            Process.Application.RegisterActivityLifecycleCallbacks(new PhxDroidApplicationLifecycleManager());
            // The object is not kept; only the effect of constructing it with this setup is
            // needed.
            new SetupSingleton(new ScreensSetup(Process.Application));
            Process.StartActivity(new Intent(Process.Application, typeof(Splash)));
            // The constructor does not return until Splash has led to MainScreen, so every test
            // starts on the main screen or fails after five seconds.
            WaitFor(() => Process.TopActivity is MainScreen);
        }

        public ActivityThread Process { get; }

        public IPhxNavigationService Navigation => Mvx.Resolve<IPhxNavigationService>();

        public Activity Top => Process.TopActivity;

        /// <summary>The page fragment the top activity shows in its content.</summary>
        public Fragment Page => (Top as IPhxActivity)?.CurrentFragment;

        /// <summary>
        /// Both methods block by pumping the queue until the navigation task completes; the app
        /// kill test expects Navigate to return null when navigation is locked.
        /// </summary>
        public IPhxViewModel Navigate(string route) => Wait(Navigation.NavigateToAsync(route));

        public bool Close(IPhxViewModel viewModel) => Wait(Navigation.NavigateCloseAsync(viewModel));

        /// <summary>Runs the main queue until the condition holds (five seconds at most).</summary>
        public void WaitFor(Func<bool> condition)
        {
            // The queue is pumped once before the first check. After that, each failed check
            // sleeps 2 ms and pumps again, and the assertion fails with "timed out" once five
            // seconds pass.
            var clock = Stopwatch.StartNew();
            Process.RunPending();
            while (!condition())
            {
                Assert.True(clock.Elapsed < TimeSpan.FromSeconds(5), "timed out");
                Thread.Sleep(2);
                Process.RunPending();
            }
        }

        public T Wait<T>(Task<T> task)
        {
            WaitFor(() => task.IsCompleted);
            // After the task completes, the queue is pumped once more so work posted by its
            // continuation runs; Result rethrows a faulted task's exception wrapped in an
            // AggregateException.
            Process.RunPending();
            return task.Result;
        }

        public void Dispose()
        {
            // Pending work runs before the singletons are cleared, so queued callbacks can still
            // resolve their services.
            Process.RunPending();
            MvxSingleton.ClearAllSingletons();
            SynchronizationContext.SetSynchronizationContext(_previous);
        }

        /// <summary>
        /// Lets the host build the setup singleton from its own ScreensSetup instance.
        /// </summary>
        sealed class SetupSingleton : MvxAndroidSetupSingleton
        {
            public SetupSingleton(MvxAndroidSetup setup)
                : base(setup)
            {
            }
        }
    }

    public class ScreensSetup : MvxAndroidSetup
    {
        /// <summary>The modal pages' attribute, as the Go setup makes it (one instance for all of them).</summary>
        public static readonly MvxFragmentPresentationAttribute Modal = new MvxFragmentPresentationAttribute(typeof(PhxModalStackViewModel), ScreensHost.ContentId, true);

        public ScreensSetup(Context applicationContext)
            : base(applicationContext)
        {
        }

        protected override IMvxApplication CreateApp() => new ScreensApp();

        protected override IMvxNavigationService InitializeNavigationService(IMvxViewModelLocatorCollection collection)
        {
            // The loader is registered before the navigation service is built on it, and the one
            // service instance is registered under both the MvvmCross and the platform interface
            // so both resolve to it.
            var loader = CreateViewModelLoader(collection);
            Mvx.RegisterSingleton(loader);
            var navigationService = new PhxNavigationService(null, loader);
            Mvx.RegisterSingleton<IMvxNavigationService>(navigationService);
            Mvx.RegisterSingleton<IPhxNavigationService>(navigationService);
            return navigationService;
        }

        protected override IMvxViewModelLoader CreateViewModelLoader(IMvxViewModelLocatorCollection collection) => new PhxViewModelLoader(collection);

        protected override IMvxAndroidViewPresenter CreateViewPresenter()
        {
            // The presenter is also registered as the embedded view presenter, which LivePage
            // resolves to host the player.
            var presenter = new PhxAndroidPresenter(AndroidViewAssemblies);
            Mvx.RegisterSingleton<IPhxEmbeddedViewPresenter>(presenter);
            // Login and Prompt share the Modal attribute, so both go into the modal stack in
            // StackScreen, while Pin becomes a centred floating dialog added to the back stack.
            presenter.SetOverrideAttribute<LoginViewModel>(Modal);
            presenter.SetOverrideAttribute<PromptViewModel>(Modal);
            presenter.SetOverrideAttribute<PinViewModel>(new PhxDialogFragmentPresentationAttribute { AddToBackStack = true, PresentationStyle = DialogPresentationStyle.FloatingCentreScreen });
            return presenter;
        }

        protected override void InitializeIoC()
        {
            base.InitializeIoC();
            // The lazy registration builds the platform properties only when they are first
            // resolved.
            Mvx.LazyConstructAndRegisterSingleton<IPlatformProperties, PhxDroidPlatformProperties>();
        }

        /// <summary>
        /// Only this test assembly is searched for view models.
        /// </summary>
        protected override IEnumerable<Assembly> GetViewModelAssemblies() => new List<Assembly> { GetType().Assembly };
    }

    public class ScreensApp : MvxApplication
    {
        public override void Initialize()
        {
            var navigation = Mvx.Resolve<IPhxNavigationService>();
            navigation.UseVirtualBackstack = true;
            // main_deck targets the "main" route, and the main, home and live pages share that
            // deck without a deck back stack.
            navigation.AddNavigableDeck("main_deck", new PhxNavigableDeckConfig { Target = "main" });
            navigation.AddNavigableViewModel("main", Page<MainScreenViewModel>("main_deck", false));
            navigation.AddNavigableViewModel("home", Page<HomeViewModel>("main_deck", false));
            navigation.AddNavigableViewModel("live", Page<LiveViewModel>("main_deck", false));
            // Login and prompt share dialog_deck with a back stack, while pin, player and popover
            // each get a deck of their own.
            navigation.AddNavigableViewModel("login", Page<LoginViewModel>("dialog_deck", true));
            navigation.AddNavigableViewModel("prompt", Page<PromptViewModel>("dialog_deck", true));
            navigation.AddNavigableViewModel("pin", Page<PinViewModel>("pin_deck", false));
            navigation.AddNavigableViewModel("player", Page<PlayerViewModel>("player_deck", false));
            navigation.AddNavigableViewModel("popover", Page<PopoverViewModel>("popover_deck", false));
            // The base navigation stack starts at "://main", the prefix of full routes such as
            // "://main/live" in the tests.
            navigation.SetBaseNavigationStack("://main", typeof(MainScreenViewModel));
            RegisterAppStart<MainScreenViewModel>();
        }

        /// <summary>
        /// Every page belongs to exactly one deck, and backStack becomes its DeckBackStack.
        /// </summary>
        static PhxNavigableViewModelConfig Page<T>(string deck, bool backStack) => new PhxNavigableViewModelConfig { Type = typeof(T), Decks = new List<string> { deck }, DeckBackStack = backStack };
    }

    public class MainScreenViewModel : PhxToolbarViewModel
    {
    }

    public class HomeViewModel : PhxViewModel
    {
    }

    public class LiveViewModel : PhxViewModel
    {
    }

    public class LoginViewModel : PhxViewModel
    {
    }

    public class PromptViewModel : PhxViewModel
    {
    }

    public class PinViewModel : PhxViewModel
    {
    }

    public class PlayerViewModel : PhxViewModel
    {
    }

    public class PopoverViewModel : PhxViewModel, IPhxPopoverViewModel
    {
    }

    [Activity(MainLauncher = true)]
    public class Splash : PhxSplashView
    {
        public Splash()
            : base(0)
        {
        }
    }

    /// <summary>An activity whose layout is one frame, the pages' container.</summary>
    public abstract class FramedScreen<T> : PhxActivity<T>
        where T : class, IMvxViewModel
    {
        protected override void OnCreate(Bundle bundle)
        {
            // The base OnCreate runs first; then the content becomes one frame with ContentId, the
            // container the page attributes name.
            base.OnCreate(bundle);
            SetContentView(new FrameLayout(this) { Id = ScreensHost.ContentId });
        }
    }

    [Activity]
    public class MainScreen : FramedScreen<MainScreenViewModel>
    {
    }

    [Activity]
    [MvxActivityPresentation]
    public class StackScreen : FramedScreen<PhxModalStackViewModel>
    {
        public override void OnBackPressed()
        {
            // As the apps' modal stack views do: the last page closes the whole stack.
            if (SupportFragmentManager.BackStackEntryCount <= 1)
            {
                ViewModel.CloseCommand.Execute(null);
                // Returning here skips the default Back handling, so the activity is not also
                // finished directly.
                return;
            }

            // With two or more entries, the default handling pops the top page.
            base.OnBackPressed();
        }
    }

    public abstract class Page<T> : PhxFragment<T>
        where T : class, IMvxViewModel
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base call still runs, but its view is replaced by an empty frame so the pages
            // need no layout resource.
            base.OnCreateView(inflater, container, savedInstanceState);
            return new FrameLayout(inflater.Context);
        }
    }

    [MvxFragmentPresentation(typeof(MainScreenViewModel), ScreensHost.ContentId)]
    public class HomePage : Page<HomeViewModel>
    {
    }

    /// <summary>Shows the player inside itself while it is resumed.</summary>
    [MvxFragmentPresentation(typeof(MainScreenViewModel), ScreensHost.ContentId)]
    public class LivePage : Page<LiveViewModel>, IPhxEmbeddedViewHost
    {
        public List<IMvxViewModel> Players { get; } = new List<IMvxViewModel>();

        public override void OnResume()
        {
            base.OnResume();
            // Registration happens on resume and is removed before the base pause, so this page
            // hosts PlayerViewModel only while it is resumed.
            Mvx.Resolve<IPhxEmbeddedViewPresenter>().RegisterViewModelAtViewHost<PlayerViewModel>(this);
        }

        public override void OnPause()
        {
            Mvx.Resolve<IPhxEmbeddedViewPresenter>().UnregisterViewModelAtViewHost<PlayerViewModel>(this);
            base.OnPause();
        }

        public override bool Show(MvxViewModelRequest request)
        {
            // Records the request's view model instead of showing anything and reports it as
            // handled; the cast means any request that is not an instance request throws
            // InvalidCastException.
            Players.Add(((MvxViewModelInstanceRequest)request).ViewModelInstance);
            return true;
        }
    }

    public class LoginPage : Page<LoginViewModel>
    {
    }

    public class PromptPage : Page<PromptViewModel>
    {
    }

    public class PinDialog : PhxDialogFragment<PinViewModel>
    {
    }
}
