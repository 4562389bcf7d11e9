/*
 * Builds the app's navigation set-up on the core app's Initialize, with service steps emptied and
 * recording classes in place of the view layer and the auth flow worker. Start resets the
 * container and registers the RecordingViewDispatcher before Initialize. It optionally runs the
 * app start, then returns the navigation service together with the dispatcher, whose Shown and
 * CloseHints lists a test reads afterwards. Decks group view model names, and each view model is
 * registered with a type, a default presentation, one deck and whether that deck keeps a back
 * stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using Phoenix.Core;
using Zenvimex.Core;
using Zenvimex.Core.ViewModels;

namespace Zenvimex.Tests.Support
{
    /// <summary>
    /// Plays the view layer: records what the navigation service shows and closes. A request
    /// naming only a type (the app start's) is loaded through the loader, as the view would.
    /// </summary>
    public class RecordingViewDispatcher : IMvxViewDispatcher
    {
        public List<MvxViewModelRequest> Shown { get; } = new List<MvxViewModelRequest>();

        public List<MvxClosePresentationHint> CloseHints { get; } = new List<MvxClosePresentationHint>();

        /// <summary>
        /// Recomputed from CloseHints on every read.
        /// </summary>
        public List<IMvxViewModel> Closed => CloseHints.Select(x => x.ViewModelToClose).ToList();

        /// <summary>
        /// Last throws when nothing has been shown yet.
        /// </summary>
        public MvxViewModelRequest LastShown => Shown.Last();

        public bool ShowViewModel(MvxViewModelRequest request)
        {
            if (!(request is MvxViewModelInstanceRequest))
            {
                // The loader is given no saved state. The result is that every entry in Shown is
                // an instance request carrying its view model.
                request = new MvxViewModelInstanceRequest(Mvx.Resolve<IMvxViewModelLoader>().LoadViewModel(request, null));
            }

            Shown.Add(request);
            return true;
        }

        public bool ChangePresentation(MvxPresentationHint hint)
        {
            // The cast throws for any hint that is not a close hint, so an unexpected kind of
            // presentation change fails the test.
            CloseHints.Add((MvxClosePresentationHint)hint);
            return true;
        }

        public bool RequestMainThreadAction(Action action, bool maskExceptions = true)
        {
            action();
            return true;
        }
    }

    /// <summary>
    /// The app's navigation set-up in small: the core app's own Initialize (navigation service,
    /// flow routes, app start), with decks and screens registered the way the Go app's
    /// ZenvimexApp registers them, onto test view models and a few of 002's own.
    /// </summary>
    public class NavigationTestApp : ZenvimexCoreApp
    {
        /// <summary>
        /// Passing false leaves the app start unrun, so a test can set things up or inspect state
        /// before the first view model is shown.
        /// </summary>
        public static (IPhxNavigationService, RecordingViewDispatcher) Start(bool startMain = true)
        {
            CoreHost.Reset();
            var views = new RecordingViewDispatcher();
            // Registered before Initialize so that the navigation service gets this instance when
            // it resolves a view dispatcher.
            Mvx.RegisterSingleton<IMvxViewDispatcher>(views);
            new NavigationTestApp().Initialize();
            if (startMain)
            {
                Mvx.Resolve<IMvxAppStart>().Start();
            }

            return (Mvx.Resolve<IPhxNavigationService>(), views);
        }

        // The services these steps build are not needed by navigation.
        protected override void InitializeCoreServices()
        {
        }

        protected override void InitialiseContentDiscovery()
        {
        }

        protected override void InitializeApplicationLifecycle()
        {
        }

        // The dialogs' footer copy is not looked at here.
        protected override void InitializeCopyAndFormats()
        {
            // A factory registration, so each resolve creates a new fake.
            Mvx.RegisterType<IAppCopySetter>(() => FakeOf<IAppCopySetter>.Create().Object);
        }

        protected override void InitializeProductServices()
        {
            // Runs inside Initialize, after the navigation service exists.
            Mvx.Resolve<IPhxNavigationService>().UseVirtualBackstack = true;
        }

        protected override void FillFlowFactory(IFlowFactory flowFactory)
        {
            // Flows named AUTHFLOW run through RecordingFlowWorker.
            flowFactory.RegisterFlowWorker<IFlowWorker, RecordingFlowWorker>("AUTHFLOW");
        }

        protected override void InitializeNavigation()
        {
            base.InitializeNavigation();
            // Set after the base step has registered the navigation service, so the service can be
            // resolved here.
            Mvx.Resolve<IPhxNavigationService>().SetBaseNavigationStack("://main", typeof(MainTestViewModel));
        }

        protected override void InitializeAppStart()
        {
            RegisterAppStart<MainTestViewModel>();
        }

        protected override void InitializeDeckNavigation()
        {
            var navigationService = Mvx.Resolve<IPhxNavigationService>();
            // Only the main deck names a target view model.
            navigationService.AddNavigableDeck("main_deck", new PhxNavigableDeckConfig { Name = "main_deck", Target = "main", Children = new List<string> { "home", "live", "anytime" } });
            navigationService.AddNavigableDeck("collection_deck", new PhxNavigableDeckConfig { Name = "collection_deck", Children = new List<string> { "collection" } });
            navigationService.AddNavigableDeck("synopsis_deck", new PhxNavigableDeckConfig { Name = "synopsis_deck", Children = new List<string> { "synopsis" } });
            navigationService.AddNavigableDeck("dialog_deck", new PhxNavigableDeckConfig { Name = "dialog_deck", Children = new List<string> { "login", "browser", "installing" } });
        }

        protected override void InitializeViewModelNavigation()
        {
            var navigationService = Mvx.Resolve<IPhxNavigationService>();
            Add(navigationService, "main", typeof(MainTestViewModel), PhxNavigationPresentationType.BackwardReplace, "main_deck", false);
            Add(navigationService, "home", typeof(TabTestViewModel), PhxNavigationPresentationType.Tab, "main_deck", false);
            Add(navigationService, "live", typeof(TabTestViewModel), PhxNavigationPresentationType.Tab, "main_deck", false, LiveEntryCriteria);
            Add(navigationService, "anytime", typeof(TabTestViewModel), PhxNavigationPresentationType.Tab, "main_deck", false);
            Add(navigationService, "collection", typeof(CollectionTestViewModel), PhxNavigationPresentationType.Modal, "collection_deck", false);
            // As on a handset: one synopsis deck view model presents the deck and stacks its pages.
            Add(navigationService, "synopsis", typeof(TabTestViewModel), PhxNavigationPresentationType.FullScreenModal, "synopsis_deck", true, deckPresented: true);
            Add(navigationService, "login", typeof(FlowTestViewModel), PhxNavigationPresentationType.OverlayPage, "dialog_deck", true);
            Add(navigationService, "browser", typeof(BrowserViewModel), PhxNavigationPresentationType.OverlayPage, "dialog_deck", true);
            Add(navigationService, "installing", typeof(LoadingViewModel), PhxNavigationPresentationType.Modal, "dialog_deck", true);
        }

        /// <summary>Whether "live" may open; the app waits on the guide here.</summary>
        public static bool LiveAllowed { get; set; } = true;

        /// <summary>
        /// The answer is set on a thread-pool thread, so navigation to live waits asynchronously.
        /// Because LiveAllowed is read when that task runs, a test must set it before navigating.
        /// </summary>
        static TaskCompletionSource<bool> LiveEntryCriteria(IPhxNavigationRequest request)
        {
            var allowed = new TaskCompletionSource<bool>();
            Task.Run(() => allowed.TrySetResult(LiveAllowed));
            return allowed;
        }

        static void Add(IPhxNavigationService navigationService, string name, Type type, PhxNavigationPresentationType presentation, string deck, bool backStack, Func<IPhxNavigationRequest, TaskCompletionSource<bool>> entryCriteria = null, bool deckPresented = false)
        {
            // The entry criteria go to the config's constructor, and a null value is passed
            // through as is.
            navigationService.AddNavigableViewModel(name, new PhxNavigableViewModelConfig(entryCriteria)
            {
                Type = type,
                DefaultPresentationType = presentation,
                Decks = new List<string> { deck },
                DeckPresented = deckPresented,
                DeckBackStack = backStack,
            });
        }
    }

    public class MainTestViewModel : PhxViewModel
    {
    }

    public class TabTestViewModel : PhxToolbarViewModel
    {
        /// <summary>
        /// Exposes the protected IsFinalized so tests can check it.
        /// </summary>
        public bool Finalized => IsFinalized;

        public List<Dictionary<string, string>> Updates { get; } = new List<Dictionary<string, string>>();

        /// <summary>
        /// Records each update's dictionary in call order before the base handles it.
        /// </summary>
        public override void Update(Dictionary<string, string> properties)
        {
            Updates.Add(properties);
            base.Update(properties);
        }
    }

    public class CollectionTestViewModel : PhxViewModel
    {
        public string Title { get; private set; }

        /// <summary>
        /// MvvmCross calls Init and fills the title parameter from the request's parameters by
        /// name.
        /// </summary>
        public void Init(string title)
        {
            Title = title;
        }
    }

    public class FlowTestViewModel : PhxFlowViewModel
    {
    }

    /// <summary>A flow worker that records each run with its parameters and context.</summary>
    public class RecordingFlowWorker : BaseFlowWorker
    {
        /// <summary>
        /// Static, so it keeps runs from earlier tests in the same process unless a test clears it.
        /// </summary>
        public static List<RecordingFlowWorker> Runs { get; } = new List<RecordingFlowWorker>();

        public override Task<IFlowReceipt> ExecuteAsync()
        {
            // Recorded before the base runs, so a run is listed even if the base then fails.
            Runs.Add(this);
            return base.ExecuteAsync();
        }
    }
}
