/*
 * Turns a route string into a series of steps that open, reopen and close screens in a set of
 * named deck stacks. It then asks the MvvmCross view dispatcher to show or close the matching
 * views and publishes a navigation message. Registration fills three name-keyed maps.
 * NavigateToAsync parses the route, may reset to the main screen, and then walks the segments
 * through NavigateSegmentAsync, which loads view models through LoadViewModel and records them in
 * _openDecks and _history. Every close runs through CloseEntryAsync, which unwinds a deck from its
 * top down to the given entry; NavigateBackAsync then decides which screen counts as on top.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using MvvmCross.Plugins.Messenger;

namespace Phoenix.Core
{
    /// <summary>
    /// Navigates by route. The app registers screens, decks and flows by name; a route names one
    /// or more of them:
    /// <list type="bullet">
    /// <item>"marketing", "player?id=12&amp;cacheId=..." or "/home": a screen, with its query
    /// parameters passed to the view model as its init parameters;</item>
    /// <item>"auth_flow": a flow, whose worker is resolved from the flow factory by the registered
    /// flow id and run with the route's parameters;</item>
    /// <item>"://main/home?Animated=false|AwaitClose=true&amp;AnimateClose=false": absolute, starting
    /// from the main screen (<see cref="SetBaseNavigationStack"/>), closing every screen above it
    /// first; the options after '|' say whether to wait for those closes and animate them.</item>
    /// </list>
    /// Each screen opens in the first deck of its registration. A deck is a stack of open screens:
    /// a screen registered with DeckBackStack is pushed onto it, any other replaces the deck's
    /// screens (tabs), and a screen already open in its deck without DeckBackStack, or one that
    /// presents its deck (DeckPresented, such as the synopsis deck that stacks its own pages), is
    /// brought back with its new parameters. View models are created through the registered
    /// <see cref="IMvxViewModelLoader"/> and shown through the registered
    /// <see cref="IMvxViewDispatcher"/>, if any; the request's PresentationValues carry the
    /// presentation type, the deck and the animation. Closing a screen closes the screens pushed
    /// above it in its deck, asks the view dispatcher to close its view and finalizes the view
    /// model. After each navigation a <see cref="PhxNavigationMessage"/> is published. The service
    /// can be called from any thread; its state is guarded by a lock that is never held across an
    /// await.
    /// </summary>
    public partial class NavigationService : MvxNavigationService, IPhxNavigationService
    {
        /// <summary>
        /// These keys are written into the presentation values given to the view dispatcher.
        /// Animated is also read from route parameters and options, and the last two keys are read
        /// only from the options after '|'.
        /// </summary>
        public const string PresentationTypeKey = "PresentationType";
        public const string DeckKey = "Deck";
        public const string DeckPresentedKey = "DeckPresented";
        public const string DeckBackStackKey = "DeckBackStack";
        public const string NavigationNameKey = "NavigationName";
        public const string NavigationPathKey = "NavigationPath";
        public const string AnimatedKey = "Animated";
        public const string ReshowKey = "Reshow";
        public const string AwaitCloseOption = "AwaitClose";
        public const string AnimateCloseOption = "AnimateClose";

        /// <summary>
        /// [ThreadStatic] gives each thread its own slot. A view model built synchronously inside
        /// LoadViewModel on this thread can therefore pick up its navigation through
        /// TakePendingNavigation, and the value does not leak to other threads.
        /// </summary>
        [ThreadStatic]
        private static PendingNavigation _pendingNavigation;

        private readonly object _lock = new object();
        private readonly Dictionary<string, PhxNavigableViewModelConfig> _viewModels = new Dictionary<string, PhxNavigableViewModelConfig>(StringComparer.Ordinal);
        private readonly Dictionary<string, PhxNavigableDeckConfig> _decks = new Dictionary<string, PhxNavigableDeckConfig>(StringComparer.Ordinal);
        private readonly Dictionary<string, PhxNavigableFlowConfig> _flows = new Dictionary<string, PhxNavigableFlowConfig>(StringComparer.Ordinal);

        // The open decks in z-order, the top one last; screens without a deck share the deck named "".
        private readonly List<DeckStack> _openDecks = new List<DeckStack>();

        // The open screens in the order they were opened or brought back, for the virtual back stack.
        private readonly List<NavigationEntry> _history = new List<NavigationEntry>();

        private string _baseName;
        private Type _baseType;
        private NavigationEntry _baseEntry;
        /// <summary>
        /// Volatile, so a lock set on one thread is seen by navigation calls on another thread
        /// without taking _lock.
        /// </summary>
        private volatile bool _locked;
        private volatile bool _useVirtualBackstack;

        public NavigationService()
            : this(null)
        {
        }

        /// <param name="viewModelLoader">With null, the registered <see cref="IMvxViewModelLoader"/> is used.</param>
        public NavigationService(IMvxViewModelLoader viewModelLoader)
            : base(viewModelLoader)
        {
        }

        public bool Locked
        {
            get { return _locked; }
            set { _locked = value; }
        }

        public bool UseVirtualBackstack
        {
            get { return _useVirtualBackstack; }
            set { _useVirtualBackstack = value; }
        }

        public IPhxViewModel MainViewModel
        {
            get
            {
                lock (_lock)
                {
                    // Null until the main screen is opened by a route or adopted by
                    // OnViewModelStarted, and null again after it is closed.
                    return _baseEntry?.ViewModel as IPhxViewModel;
                }
            }
        }

        public IPhxViewModel CurrentTopViewModel
        {
            get
            {
                lock (_lock)
                {
                    // Empty decks are skipped. With no open screen at all the main entry stands
                    // in, and with neither the result is null.
                    var top = _openDecks.LastOrDefault(x => x.Entries.Count > 0);
                    return (top?.Entries.Last() ?? _baseEntry)?.ViewModel as IPhxViewModel;
                }
            }
        }

        public IPhxViewModel CurrentDeckViewModel
        {
            get
            {
                lock (_lock)
                {
                    // Picks the topmost deck that holds anything besides the main screen and
                    // returns its first such entry. That is the bottom screen of the deck, not its
                    // top one: for [main, tab, page] it returns tab.
                    var top = _openDecks.LastOrDefault(x => x.Entries.Any(e => e != _baseEntry));
                    return top?.Entries.First(e => e != _baseEntry).ViewModel as IPhxViewModel;
                }
            }
        }

        #region Registration

        public void AddNavigableViewModel(string name, PhxNavigableViewModelConfig config)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("A navigable view model needs a name", nameof(name));
            }

            if (config?.Type == null)
            {
                throw new ArgumentException("The navigable view model " + name + " has no view model type", nameof(config));
            }

            lock (_lock)
            {
                // Registering a name again replaces its config. Screens already open keep the
                // config they were opened with, because each entry stores its own.
                _viewModels[name] = config;
            }
        }

        public void AddNavigableDeck(string name, PhxNavigableDeckConfig config)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("A deck needs a name", nameof(name));
            }

            if (config == null)
            {
                throw new ArgumentNullException(nameof(config));
            }

            // The registration name becomes the config's name only when it has none. A name that
            // is already set is kept even if it differs.
            if (string.IsNullOrEmpty(config.Name))
            {
                config.Name = name;
            }

            lock (_lock)
            {
                _decks[name] = config;
            }
        }

        public void AddNavigableFlow(string name, PhxNavigableFlowConfig config)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("A navigable flow needs a name", nameof(name));
            }

            if (config == null)
            {
                throw new ArgumentNullException(nameof(config));
            }

            lock (_lock)
            {
                _flows[name] = config;
            }
        }

        public PhxNavigableViewModelConfig GetNavigableViewModelConfig(string name)
        {
            if (name == null)
            {
                return null;
            }

            lock (_lock)
            {
                PhxNavigableViewModelConfig config;
                return _viewModels.TryGetValue(name, out config) ? config : null;
            }
        }

        public void SetBaseNavigationStack(string route, Type viewModelType)
        {
            // Only the first segment's name is kept. Its parameters, any further segments and
            // whether the route is absolute are all ignored here.
            var parsed = ParsedRoute.Parse(route);
            if (parsed.Segments.Count == 0)
            {
                throw new ArgumentException("The base navigation route names no screen: " + route, nameof(route));
            }

            lock (_lock)
            {
                _baseName = parsed.Segments[0].Name;
                // The type lets OnViewModelStarted recognise the main screen when the app start
                // creates it outside this service.
                _baseType = viewModelType;
            }
        }

        #endregion

        #region Navigate

        public virtual async Task<IPhxViewModel> NavigateToAsync(string route, IPhxNavigationContext context = null)
        {
            // A blank route, a locked service or a route with no screen name all return null
            // without touching any state.
            if (string.IsNullOrWhiteSpace(route))
            {
                return null;
            }

            if (Locked)
            {
                MvxTrace.Warning("Navigation to {0} refused: navigation is locked", route);
                return null;
            }

            var parsed = ParsedRoute.Parse(route);
            if (parsed.Segments.Count == 0)
            {
                return null;
            }

            IPhxViewModel shown = null;
            var segments = parsed.Segments;
            string baseName;
            lock (_lock)
            {
                baseName = _baseName;
            }

            // Only an absolute route whose first name is the main screen resets the stack. An
            // absolute route to any other name is walked like a relative one.
            if (parsed.Absolute && segments[0].Name == baseName)
            {
                var baseResult = await ResetToBaseAsync(segments[0], parsed.Options, context);
                if (!baseResult.Success)
                {
                    return null;
                }

                shown = baseResult.ViewModel;
                // The main screen's segment is handled here, so "://main/home" goes on with just
                // "home".
                segments = segments.Skip(1).ToList();
            }

            // Segments run in order, each awaiting the one before. The first failure ends the walk
            // with null, and screens opened by earlier segments stay open.
            foreach (var segment in segments)
            {
                var result = await NavigateSegmentAsync(segment, parsed.Options, context);
                if (!result.Success)
                {
                    return null;
                }

                // A flow segment yields a null view model, so a route that ends in a flow returns
                // null even when it succeeds.
                shown = result.ViewModel;
            }

            return shown;
        }

        public virtual async Task<bool> NavigateCloseAsync(IPhxViewModel viewModel, bool animated = true, bool navigateBack = true, IPhxNavigationContext context = null)
        {
            if (viewModel == null)
            {
                return false;
            }

            if (Locked)
            {
                MvxTrace.Warning("Closing {0} refused: navigation is locked", viewModel.GetType().FullName);
                return false;
            }

            // Entries are matched by reference across all open decks.
            var entry = FindEntry(viewModel);
            if (entry == null)
            {
                if ((viewModel as PhxViewModel)?.IsFinalized == true)
                {
                    // Already closed (for instance by the screen itself before its flow closes it).
                    return false;
                }

                // Not opened here (an embedded view model): only its view is asked to close.
                return SendCloseHint(viewModel, animated);
            }

            return await CloseEntryAsync(entry, animated, navigateBack);
        }

        public virtual async Task<bool> NavigateCloseAsync(string deckName)
        {
            // A null name or a locked service gives false. Deck names match exactly, so screens
            // opened without a deck are found under the name "".
            if (deckName == null || Locked)
            {
                return false;
            }

            List<NavigationEntry> entries;
            lock (_lock)
            {
                var deck = _openDecks.FirstOrDefault(x => x.Name == deckName);
                if (deck == null)
                {
                    return false;
                }

                // Entries are taken top first and the main screen is left in place, so each close
                // finds nothing above its entry.
                entries = deck.Entries.Where(x => x != _baseEntry).Reverse().ToList();
            }

            foreach (var entry in entries)
            {
                // navigateBack is false for each entry, so NavigateBackAsync runs only once, after
                // the last close. It runs even if another caller had already closed some of these
                // entries.
                await CloseEntryAsync(entry, true, false);
            }

            await NavigateBackAsync();
            // Returns true once the deck was found, whatever the single closes returned.
            return true;
        }

        public MvxViewModelInstanceRequest NavigationRouteRequest(Type viewModelType, IPhxNavigationContext context, IMvxBundle parameterBundle)
        {
            if (viewModelType == null)
            {
                throw new ArgumentNullException(nameof(viewModelType));
            }

            // The bundle's data map serves as both the init parameters and ParameterValues. The
            // request and the instance request each take their own copy of it.
            var parameters = parameterBundle?.Data ?? new Dictionary<string, string>();
            // This request has no path, options or deck, and an Unknown presentation type. The
            // view model is only loaded: it is never recorded in a deck or shown.
            var request = new PhxNavigationRequest(viewModelType.Name, null, parameters, null, PhxNavigationPresentationType.Unknown, null);
            var viewModel = LoadViewModel(viewModelType, request, context ?? new PhxNavigationContext(request, null));
            return new MvxViewModelInstanceRequest(viewModel)
            {
                ParameterValues = new Dictionary<string, string>(parameters),
            };
        }

        public override async Task<bool> Close(IMvxViewModel viewModel)
        {
            var phxViewModel = viewModel as IPhxViewModel;
            // View models opened by this service close through its own bookkeeping; any other view
            // model goes to the base Close.
            if (phxViewModel != null && FindEntry(phxViewModel) != null)
            {
                return await NavigateCloseAsync(phxViewModel);
            }

            return await base.Close(viewModel);
        }

        /// <summary>
        /// Called by a view model the service did not open when it starts: the main screen started
        /// by the app start takes its place at the bottom of the navigation stack.
        /// </summary>
        internal void OnViewModelStarted(IPhxViewModel viewModel)
        {
            lock (_lock)
            {
                // Only the first started instance of the base type becomes the main entry, and
                // only after SetBaseNavigationStack. Later instances and other types return
                // without any change.
                if (_baseEntry != null || _baseType == null || !_baseType.IsInstanceOfType(viewModel))
                {
                    return;
                }

                PhxNavigableViewModelConfig config;
                // The main screen may have no registration. Then config stays null, FirstDeck
                // gives null, and the entry goes into the "" deck with an Unknown presentation
                // type.
                _viewModels.TryGetValue(_baseName, out config);
                var deckName = FirstDeck(config);
                var request = new PhxNavigationRequest(_baseName, _baseName, null, null, config?.DefaultPresentationType ?? PhxNavigationPresentationType.Unknown, deckName);
                viewModel.NavigationRequest = request;
                if (viewModel.NavigationContext == null)
                {
                    viewModel.NavigationContext = new PhxNavigationContext(request, null);
                }

                _baseEntry = new NavigationEntry(_baseName, viewModel, config, request, deckName);
                // GetOrOpenDeck also moves that deck to the top of the z-order.
                var deck = GetOrOpenDeck(deckName);

                // The main screen stays below whatever opened before it started.
                deck.Entries.Insert(0, _baseEntry);
            }
        }

        /// <summary>The navigation the next view model constructed on this thread was loaded for.</summary>
        internal static PendingNavigation TakePendingNavigation()
        {
            // Reading clears the slot, so only the first view model built after LoadViewModel sets
            // it receives the navigation. Any view model built later in the same call sees null.
            var pending = _pendingNavigation;
            _pendingNavigation = null;
            return pending;
        }

        private async Task<SegmentResult> ResetToBaseAsync(RouteSegment segment, IDictionary<string, string> options, IPhxNavigationContext context)
        {
            // Both options default to true, so "://main/home" closes everything with animation and
            // waits for it. A value that bool.TryParse rejects also falls back to true.
            var awaitClose = ReadBool(options, AwaitCloseOption, true);
            var animateClose = ReadBool(options, AnimateCloseOption, true);

            List<NavigationEntry> toClose;
            NavigationEntry baseEntry;
            lock (_lock)
            {
                baseEntry = _baseEntry;
                // Worked example: for decks ""=[main, tabA] and "player"=[p1, p2], where tabA is
                // not DeckBackStack, toClose is p2 then p1. tabA stays because the main screen's
                // deck replaces its screens rather than stacking them. Entries with no config are
                // kept as well.
                var baseDeck = baseEntry != null ? FindDeckOf(baseEntry) : null;

                // Everything above the main screen goes, except the screens its own deck replaces
                // rather than stacks (its tabs).
                toClose = _openDecks
                    .Where(x => x != baseDeck)
                    .SelectMany(x => x.Entries)
                    .Concat(baseDeck?.Entries.Where(x => x != baseEntry && x.Config != null && x.Config.DeckBackStack) ?? Enumerable.Empty<NavigationEntry>())
                    .Reverse()
                    .ToList();
            }

            // All closes start at once, each with navigateBack false. An entry that a lower
            // entry's close in the same deck already removed simply returns false.
            var closing = Task.WhenAll(toClose.Select(x => CloseEntryAsync(x, animateClose, false)));
            if (awaitClose)
            {
                await closing;
            }
            else
            {
                // Without AwaitClose the caller goes on at once, and a failure in the closes is
                // only logged.
                ObserveFailure(closing, "Closing screens above the main screen");
            }

            // If no main screen is open yet, the base segment opens like any other screen.
            // Otherwise the open main screen is kept as it is: it is not shown again and does not
            // get the segment's parameters.
            if (baseEntry == null)
            {
                return await NavigateSegmentAsync(segment, options, context);
            }

            Publish(segment.Path, context);
            return new SegmentResult(true, baseEntry.ViewModel as IPhxViewModel);
        }

        private async Task<SegmentResult> NavigateSegmentAsync(RouteSegment segment, IDictionary<string, string> options, IPhxNavigationContext context)
        {
            PhxNavigableFlowConfig flow;
            PhxNavigableViewModelConfig config;
            lock (_lock)
            {
                // A flow registered under the same name as a screen takes precedence, because the
                // flow is checked first.
                _flows.TryGetValue(segment.Name, out flow);
                _viewModels.TryGetValue(segment.Name, out config);
                // The main screen needs no registration. Its type from SetBaseNavigationStack is
                // used with a default config, so it opens without a deck, without DeckBackStack
                // and without DeckPresented.
                if (config == null && flow == null && segment.Name == _baseName && _baseType != null)
                {
                    config = new PhxNavigableViewModelConfig { Type = _baseType };
                }
            }

            if (flow != null)
            {
                await RunFlowAsync(flow, segment, options, context);
                return new SegmentResult(true, null);
            }

            if (config == null)
            {
                MvxTrace.Error("No screen or flow is registered for the route {0}", segment.Path);
                return new SegmentResult(false, null);
            }

            var deckName = FirstDeck(config);
            var request = new PhxNavigationRequest(segment.Name, segment.Path, segment.Parameters, options, config.DefaultPresentationType, deckName);

            // EntryCriteria may return null, which means no check. Otherwise the result of its
            // task decides, awaited outside the lock, and false stops the route before anything
            // closes or opens.
            if (config.EntryCriteria != null)
            {
                var criteria = config.EntryCriteria(request);
                if (criteria != null && !await criteria.Task)
                {
                    MvxTrace.Trace("The entry criteria of {0} were not met", segment.Name);
                    return new SegmentResult(false, null);
                }
            }

            // The screen that hosts the deck opens first.
            string hostName = null;
            lock (_lock)
            {
                PhxNavigableDeckConfig deck;
                // The deck's Target screen is opened first, by recursing with a segment that has
                // no parameters. This is skipped when the target is this screen or is already open
                // in any deck. A failure to open the target fails this segment too.
                if (deckName != null && _decks.TryGetValue(deckName, out deck) && !string.IsNullOrEmpty(deck.Target)
                    && deck.Target != segment.Name && FindOpenEntry(deck.Target) == null)
                {
                    hostName = deck.Target;
                }
            }

            if (hostName != null)
            {
                var host = await NavigateSegmentAsync(RouteSegment.Parse(hostName, null), options, context);
                if (!host.Success)
                {
                    return host;
                }
            }

            NavigationEntry existing;
            List<NavigationEntry> toClose;
            // Three outcomes decide what closes. When replacing, every other screen in the deck
            // closes except the main screen, the deck's Target host and any screen that lists this
            // name in EmbeddableViewModels: opening tab B over [host, tabA] closes only tabA.
            lock (_lock)
            {
                var deck = _openDecks.FirstOrDefault(x => x.Name == (deckName ?? string.Empty));
                // A stacking screen (DeckBackStack without DeckPresented) always gets a new
                // instance. Any other screen reuses the last entry of the same name in its deck.
                existing = config.DeckBackStack && !config.DeckPresented ? null : deck?.Entries.LastOrDefault(x => x.Name == segment.Name);
                if (existing != null)
                {
                    // Reusing an entry closes everything pushed above it, top first: in [list,
                    // detail, page], reopening detail closes page.
                    toClose = deck.Entries.Skip(deck.Entries.IndexOf(existing) + 1).Reverse().ToList();
                }
                else if (!config.DeckBackStack && deck != null)
                {
                    // A screen that embeds this one (its EmbeddableViewModels) stays as its host.
                    toClose = deck.Entries.Where(x => x != _baseEntry && !IsDeckHost(deckName, x)
                        && x.Config?.EmbeddableViewModels?.Contains(segment.Name) != true).Reverse().ToList();
                }
                else
                {
                    // A new stacked screen, or a screen whose deck is not open yet, closes
                    // nothing.
                    toClose = new List<NavigationEntry>();
                }
            }

            foreach (var entry in toClose)
            {
                // These closes are neither animated nor followed by a back navigation, because
                // another screen is about to be shown.
                await CloseEntryAsync(entry, false, false);
            }

            if (existing != null)
            {
                return Reopen(existing, segment, request, context);
            }

            var navigationContext = context ?? new PhxNavigationContext(request, null);
            // Loaded outside the lock, so view model construction never runs while _lock is held.
            var viewModel = LoadViewModel(config.Type, request, navigationContext);
            var opened = new NavigationEntry(segment.Name, viewModel, config, request, deckName);
            lock (_lock)
            {
                // The entry goes on top of its deck, the deck moves to the top of the z-order and
                // the screen goes to the end of the history.
                GetOrOpenDeck(deckName).Entries.Add(opened);
                _history.Add(opened);

                // A main screen opened by a route, rather than by the app start, becomes the base
                // entry here.
                if (segment.Name == _baseName && _baseEntry == null)
                {
                    _baseEntry = opened;
                }
            }

            // Show runs after the state is recorded, so CurrentTopViewModel already returns the
            // new screen while it is being presented.
            Show(opened, false);
            Publish(segment.Path, navigationContext);
            return new SegmentResult(true, viewModel as IPhxViewModel);
        }

        private SegmentResult Reopen(NavigationEntry entry, RouteSegment segment, PhxNavigationRequest request, IPhxNavigationContext context)
        {
            lock (_lock)
            {
                // The request is replaced, so later reshows and back navigations present the new
                // path and parameters. The entry's config and deck stay the same.
                entry.Request = request;
                _history.Remove(entry);
                // Moving the entry to the end of _history makes it the latest screen for the
                // virtual back stack, and its deck goes to the top of the z-order.
                _history.Add(entry);
                var deck = FindDeckOf(entry);
                if (deck != null)
                {
                    _openDecks.Remove(deck);
                    _openDecks.Add(deck);
                }
            }

            var viewModel = entry.ViewModel as IPhxViewModel;
            if (viewModel != null)
            {
                viewModel.NavigationRequest = request;
            }

            // The open screen takes the new parameters instead of a new instance being made.
            (entry.ViewModel as PhxViewModel)?.Update(new Dictionary<string, string>(segment.Parameters));

            // Shown with Reshow, so the presenter can bring the existing view forward instead of
            // creating a new one.
            Show(entry, true);
            // When no context is given, the context the view model was first opened with is
            // published.
            Publish(segment.Path, context ?? viewModel?.NavigationContext);
            return new SegmentResult(true, viewModel);
        }

        private async Task RunFlowAsync(PhxNavigableFlowConfig flow, RouteSegment segment, IDictionary<string, string> options, IPhxNavigationContext context)
        {
            IFlowFactory flowFactory;
            // Without a flow factory or worker the problem is only logged, and the segment still
            // counts as a success, so the route goes on.
            if (!Mvx.TryResolve(out flowFactory))
            {
                MvxTrace.Error("The route {0} names a flow but no flow factory is registered", segment.Path);
                return;
            }

            var worker = flowFactory.ResolveFlowWorker(flow.FlowWorkerId);
            if (worker == null)
            {
                MvxTrace.Error("No flow worker is registered for the flow id {0} of the route {1}", flow.FlowWorkerId, segment.Name);
                return;
            }

            var request = new PhxNavigationRequest(segment.Name, segment.Path, segment.Parameters, options, PhxNavigationPresentationType.Unknown, null);
            // The flow gets a new context whose parent is the caller's context, and its own copy
            // of the segment parameters.
            worker.WithNavigationContext(new PhxNavigationContext(request, context));
            worker.WithParameters(new Dictionary<string, string>(segment.Parameters));
            // The segment waits for the whole flow to finish, so later segments of the route run
            // only after it.
            await worker.ExecuteAsync();
        }

        #endregion

        #region Close

        private async Task<bool> CloseEntryAsync(NavigationEntry entry, bool animated, bool navigateBack)
        {
            List<NavigationEntry> above;
            lock (_lock)
            {
                var deck = FindDeckOf(entry);
                if (deck == null)
                {
                    return false;
                }

                // Entries above are collected top first, and each recursive close clears what is
                // above it again. Closing a in [a, b, c] closes c, then b, then a.
                above = deck.Entries.Skip(deck.Entries.IndexOf(entry) + 1).Reverse().ToList();
            }

            foreach (var other in above)
            {
                // navigateBack is false for these, so only the outer call can navigate back, and
                // only once.
                await CloseEntryAsync(other, animated, false);
            }

            lock (_lock)
            {
                // The deck is looked up again because other closes may have run during the awaits
                // above.
                var deck = FindDeckOf(entry);
                if (deck == null)
                {
                    // Closed meanwhile by another caller.
                    return false;
                }

                deck.Entries.Remove(entry);
                if (deck.Entries.Count == 0)
                {
                    // An empty deck is dropped from the z-order, so the top-deck lookups never
                    // meet one.
                    _openDecks.Remove(deck);
                }

                _history.Remove(entry);
                if (entry == _baseEntry)
                {
                    // Closing the main screen clears it, so a later route can open a new main
                    // screen.
                    _baseEntry = null;
                }
            }

            // The view is asked to close only after the state has changed. The dispatcher's answer
            // does not affect the return value.
            SendCloseHint(entry.ViewModel, animated);

            var viewModel = entry.ViewModel as IPhxViewModel;
            if (viewModel != null)
            {
                try
                {
                    // A failure in Finalize is logged and swallowed, so the close still counts as
                    // done and back navigation still runs.
                    await viewModel.Finalize();
                }
                catch (Exception ex)
                {
                    MvxTrace.Error("Finalize of {0} failed: {1}", viewModel.GetType().FullName, ex);
                }
            }

            if (navigateBack)
            {
                await NavigateBackAsync();
            }

            return true;
        }

        /// <summary>
        /// After a close: with the virtual back stack the screen opened last of those still open is
        /// shown again; either way the screen now on top is announced.
        /// </summary>
        private Task NavigateBackAsync()
        {
            NavigationEntry target;
            lock (_lock)
            {
                // Example with the virtual back stack on: after detail closes in [list, detail],
                // list is the latest entry in _history, so its deck is lifted to the top and list
                // is shown again.
                target = _useVirtualBackstack ? _history.LastOrDefault() : null;
                if (target != null)
                {
                    var deck = FindDeckOf(target);
                    if (deck != null)
                    {
                        _openDecks.Remove(deck);
                        _openDecks.Add(deck);
                    }
                }
                else
                {
                    var top = _openDecks.LastOrDefault(x => x.Entries.Count > 0);
                    target = top?.Entries.Last() ?? _baseEntry;
                }
            }

            if (target == null)
            {
                // With nothing open, nothing is shown or published.
                return Task.CompletedTask;
            }

            if (_useVirtualBackstack)
            {
                Show(target, true);
            }

            // The published target is the entry's path including its query, or its name when the
            // request has no path.
            Publish(target.Request?.Path ?? target.Name, (target.ViewModel as IPhxViewModel)?.NavigationContext);
            return Task.CompletedTask;
        }

        private bool SendCloseHint(IMvxViewModel viewModel, bool animated)
        {
            IMvxViewDispatcher dispatcher;
            if (!Mvx.TryResolve(out dispatcher))
            {
                // Without a view dispatcher there is no view to close, and that counts as closed.
                return true;
            }

            var hint = new MvxClosePresentationHint(viewModel);
            // The animation flag travels in the hint body as "True" or "False" under the Animated
            // key.
            hint.Body.Data[AnimatedKey] = animated.ToString();
            return dispatcher.ChangePresentation(hint);
        }

        #endregion

        #region Helpers

        private IMvxViewModel LoadViewModel(Type viewModelType, PhxNavigationRequest request, IPhxNavigationContext context)
        {
            // The loader gets a copy of the parameters, and presentation values built without a
            // config or reshow flag.
            var mvxRequest = new MvxViewModelRequest(
                viewModelType,
                new MvxBundle(new Dictionary<string, string>(request.Parameters)),
                new MvxBundle(PresentationValues(request, null, false)),
                MvxRequestedBy.UserAction);

            IMvxViewModel viewModel;
            // The slot is set only for the synchronous LoadViewModel call and cleared in finally
            // even if loading throws, so a later view model built on this thread never sees an old
            // navigation.
            _pendingNavigation = new PendingNavigation(context, request);
            try
            {
                viewModel = ViewModelLoader.LoadViewModel(mvxRequest, null);
            }
            finally
            {
                _pendingNavigation = null;
            }

            var phxViewModel = viewModel as IPhxViewModel;
            if (phxViewModel != null)
            {
                // Values the view model already set while it was being built are kept; only
                // missing ones are filled in.
                if (phxViewModel.NavigationRequest == null)
                {
                    phxViewModel.NavigationRequest = request;
                }

                if (phxViewModel.NavigationContext == null)
                {
                    phxViewModel.NavigationContext = context;
                }
            }

            return viewModel;
        }

        // With reshow, the view model is already shown and its view is to be brought forward.
        private void Show(NavigationEntry entry, bool reshow)
        {
            IMvxViewDispatcher dispatcher;
            if (!Mvx.TryResolve(out dispatcher))
            {
                // No view layer (yet): the navigation state is still kept.
                return;
            }

            // ParameterValues copies the entry's current request parameters, so a reopened screen
            // is shown with the new ones.
            var request = new MvxViewModelInstanceRequest(entry.ViewModel)
            {
                ParameterValues = new Dictionary<string, string>(entry.Request.Parameters),
                PresentationValues = PresentationValues(entry.Request, entry.Config, reshow),
                RequestedBy = MvxRequestedBy.UserAction,
            };

            // A refusal from the dispatcher is only logged, and the entry stays recorded as open.
            if (!dispatcher.ShowViewModel(request))
            {
                MvxTrace.Warning("The view dispatcher did not show {0}", entry.ViewModel.GetType().FullName);
            }
        }

        private static IDictionary<string, string> PresentationValues(IPhxNavigationRequest request, PhxNavigableViewModelConfig config, bool reshow)
        {
            // PresentationType is written by its enum name, for example "Unknown".
            var values = new Dictionary<string, string>
            {
                { PresentationTypeKey, request.PresentationType.ToString() },
                { NavigationNameKey, request.Name },
            };

            if (request.Path != null)
            {
                values[NavigationPathKey] = request.Path;
            }

            // Only this service's own request type carries a deck; with any other request type the
            // key is left out.
            var deck = (request as PhxNavigationRequest)?.Deck;
            if (deck != null)
            {
                values[DeckKey] = deck;
            }

            // LoadViewModel passes no config, so the loader's values lack the two deck flags that
            // Show adds.
            if (config != null)
            {
                values[DeckPresentedKey] = config.DeckPresented.ToString();
                values[DeckBackStackKey] = config.DeckBackStack.ToString();
            }

            string animated;
            // Animated is looked up first in the segment's query, then in the route options, and
            // otherwise defaults to "True". It is passed on as raw text:
            // "player?Animated=false|Animated=true" gives "false".
            if (!request.Parameters.TryGetValue(AnimatedKey, out animated) && !request.Options.TryGetValue(AnimatedKey, out animated))
            {
                animated = bool.TrueString;
            }

            values[AnimatedKey] = animated;
            if (reshow)
            {
                values[ReshowKey] = bool.TrueString;
            }

            return values;
        }

        private void Publish(string target, IPhxNavigationContext context)
        {
            IMvxMessenger messenger;
            // A null target, or no registered messenger, means nothing is published.
            if (target != null && Mvx.TryResolve(out messenger))
            {
                messenger.Publish(new PhxNavigationMessage(this, target, context));
            }
        }

        private NavigationEntry FindEntry(IPhxViewModel viewModel)
        {
            lock (_lock)
            {
                // Returns the first open entry holding this exact instance, searching from the
                // bottom deck of the z-order up.
                return _openDecks.SelectMany(x => x.Entries).FirstOrDefault(x => ReferenceEquals(x.ViewModel, viewModel));
            }
        }

        // Callers hold _lock.
        private NavigationEntry FindOpenEntry(string name)
        {
            // Takes the last match, so when the same name is open in several decks, the entry in
            // the topmost deck is found.
            return _openDecks.SelectMany(x => x.Entries).LastOrDefault(x => x.Name == name);
        }

        // Callers hold _lock.
        private DeckStack FindDeckOf(NavigationEntry entry)
        {
            // Matches by reference, and gives null once the entry has been closed.
            return _openDecks.FirstOrDefault(x => x.Entries.Contains(entry));
        }

        // Callers hold _lock. The deck is moved to the top.
        private DeckStack GetOrOpenDeck(string deckName)
        {
            // A null deck name maps to "", the shared deck for screens registered without one.
            var name = deckName ?? string.Empty;
            var deck = _openDecks.FirstOrDefault(x => x.Name == name);
            if (deck == null)
            {
                // Decks are created only here and always added on top. Every caller adds an entry
                // before releasing the lock, so no empty deck stays open.
                deck = new DeckStack(name);
            }
            else
            {
                _openDecks.Remove(deck);
            }

            _openDecks.Add(deck);
            return deck;
        }

        // Callers hold _lock.
        private bool IsDeckHost(string deckName, NavigationEntry entry)
        {
            PhxNavigableDeckConfig deck;
            // True when the entry is the Target screen of the named deck, which replacing a tab
            // must leave open.
            return deckName != null && _decks.TryGetValue(deckName, out deck) && deck.Target == entry.Name;
        }

        private static string FirstDeck(PhxNavigableViewModelConfig config)
        {
            // Takes the first non-empty name in Decks: ["", "player"] gives "player", and a null
            // or all-blank list gives null, which means the "" deck.
            return config?.Decks?.FirstOrDefault(x => !string.IsNullOrEmpty(x));
        }

        private static bool ReadBool(IDictionary<string, string> values, string key, bool defaultValue)
        {
            string text;
            bool value;
            // True only for text that bool.TryParse accepts, such as "false" or "True". A missing
            // dictionary, a missing key or text that does not parse gives the default.
            return values != null && values.TryGetValue(key, out text) && bool.TryParse(text, out value) ? value : defaultValue;
        }

        private static void ObserveFailure(Task task, string what)
        {
            // OnlyOnFaulted runs the log only on failure, and reading t.Exception marks the task's
            // exception as observed.
            task.ContinueWith(
                t => MvxTrace.Error("{0} failed: {1}", what, t.Exception?.GetBaseException()),
                TaskContinuationOptions.OnlyOnFaulted);
        }

        #endregion

        #region Types

        /// <summary>
        /// Passed from LoadViewModel to the view model being built, through the thread-static slot.
        /// </summary>
        internal sealed class PendingNavigation
        {
            public PendingNavigation(IPhxNavigationContext context, IPhxNavigationRequest request)
            {
                Context = context;
                Request = request;
            }

            public IPhxNavigationContext Context { get; private set; }

            public IPhxNavigationRequest Request { get; private set; }
        }

        /// <summary>
        /// Success false stops the route. A true result with a null view model comes from a flow.
        /// </summary>
        private struct SegmentResult
        {
            public SegmentResult(bool success, IPhxViewModel viewModel)
            {
                Success = success;
                ViewModel = viewModel;
            }

            public bool Success { get; private set; }

            public IPhxViewModel ViewModel { get; private set; }
        }

        /// <summary>
        /// One open screen: its route name, its instance, its registration and the request it was
        /// last shown with. Request changes when the screen is reopened.
        /// </summary>
        private sealed class NavigationEntry
        {
            public NavigationEntry(string name, IMvxViewModel viewModel, PhxNavigableViewModelConfig config, PhxNavigationRequest request, string deck)
            {
                Name = name;
                ViewModel = viewModel;
                Config = config;
                Request = request;
                Deck = deck;
            }

            public string Name { get; private set; }

            public IMvxViewModel ViewModel { get; private set; }

            public PhxNavigableViewModelConfig Config { get; private set; }

            public PhxNavigationRequest Request { get; set; }

            public string Deck { get; private set; }
        }

        /// <summary>
        /// One deck's open screens, bottom first; the last entry is on top.
        /// </summary>
        private sealed class DeckStack
        {
            public DeckStack(string name)
            {
                Name = name;
                Entries = new List<NavigationEntry>();
            }

            public string Name { get; private set; }

            public List<NavigationEntry> Entries { get; private set; }
        }

        private sealed class PhxNavigationRequest : IPhxNavigationRequest
        {
            public PhxNavigationRequest(string name, string path, IDictionary<string, string> parameters, IDictionary<string, string> options, PhxNavigationPresentationType presentationType, string deck)
            {
                Name = name;
                Path = path;
                // Both dictionaries are copied, so later changes to the caller's parameters or
                // options do not reach the request.
                Parameters = new Dictionary<string, string>(parameters ?? new Dictionary<string, string>());
                Options = new Dictionary<string, string>(options ?? new Dictionary<string, string>());
                PresentationType = presentationType;
                Deck = deck;
            }

            public string Name { get; private set; }

            public string Path { get; private set; }

            public IDictionary<string, string> Parameters { get; private set; }

            public IDictionary<string, string> Options { get; private set; }

            public PhxNavigationPresentationType PresentationType { get; private set; }

            public string Deck { get; private set; }

            public override string ToString()
            {
                return Path ?? Name;
            }
        }

        private sealed class PhxNavigationContext : IPhxNavigationContext
        {
            public PhxNavigationContext(IPhxNavigationRequest request, IPhxNavigationContext parent)
            {
                Request = request;
                Parent = parent;
                // The context shares the request's parameter dictionary instead of copying it.
                Parameters = request?.Parameters ?? new Dictionary<string, string>();
            }

            public IPhxNavigationRequest Request { get; private set; }

            public IDictionary<string, string> Parameters { get; private set; }

            public IPhxNavigationContext Parent { get; private set; }
        }

        /// <summary>
        /// A route split into its screens (path segments, the query belonging to the last), its
        /// options (after '|') and whether it is absolute ("://").
        /// </summary>
        private sealed class ParsedRoute
        {
            private ParsedRoute()
            {
                Segments = new List<RouteSegment>();
                Options = new Dictionary<string, string>();
            }

            public bool Absolute { get; private set; }

            public List<RouteSegment> Segments { get; private set; }

            public Dictionary<string, string> Options { get; private set; }

            public static ParsedRoute Parse(string route)
            {
                var parsed = new ParsedRoute();
                if (string.IsNullOrWhiteSpace(route))
                {
                    return parsed;
                }

                var text = route.Trim();
                // Options are split off first, so any '?' or '/' after the bar belongs to the
                // options: "a/b?x=1|Animated=false" gives options { Animated: "false" } and leaves
                // "a/b?x=1".
                var bar = text.IndexOf('|');
                if (bar >= 0)
                {
                    parsed.Options = ParseQuery(text.Substring(bar + 1));
                    text = text.Substring(0, bar);
                }

                if (text.StartsWith("://", StringComparison.Ordinal))
                {
                    parsed.Absolute = true;
                    // "://main/home" becomes "main/home". A single leading '/', as in "/home", is
                    // not absolute; the split below removes it.
                    text = text.Substring(3);
                }

                string query = null;
                // Only the first '?' splits, so a second '?' stays inside the query text.
                var question = text.IndexOf('?');
                if (question >= 0)
                {
                    query = text.Substring(question + 1);
                    text = text.Substring(0, question);
                }

                // Empty names from "//" or a trailing '/' are dropped, and only the last segment
                // gets the query: "main/player?id=12" gives main with no parameters and player
                // with { id: "12" }.
                var names = text.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                for (var i = 0; i < names.Length; i++)
                {
                    parsed.Segments.Add(RouteSegment.Parse(names[i], i == names.Length - 1 ? query : null));
                }

                return parsed;
            }

            /// <summary>"a=1&amp;b=%20" as a dictionary, keys and values decoded ({ a: "1", b: " " }).</summary>
            public static Dictionary<string, string> ParseQuery(string query)
            {
                var values = new Dictionary<string, string>(StringComparer.Ordinal);
                if (string.IsNullOrEmpty(query))
                {
                    return values;
                }

                foreach (var pair in query.Split('&'))
                {
                    if (pair.Length == 0)
                    {
                        continue;
                    }

                    var equals = pair.IndexOf('=');
                    // Splitting at the first '=' keeps any later '=' in the value, so "q=a=b"
                    // gives { q: "a=b" }. A pair without '=' gets an empty value, a later
                    // duplicate key overwrites an earlier one, and '+' is not turned into a space.
                    var key = Uri.UnescapeDataString(equals >= 0 ? pair.Substring(0, equals) : pair);
                    var value = equals >= 0 ? Uri.UnescapeDataString(pair.Substring(equals + 1)) : string.Empty;
                    // Pairs whose key is empty after decoding, such as "=x", are dropped.
                    if (key.Length > 0)
                    {
                        values[key] = value;
                    }
                }

                return values;
            }
        }

        private sealed class RouteSegment
        {
            private RouteSegment(string name, string path, Dictionary<string, string> parameters)
            {
                Name = name;
                Path = path;
                Parameters = parameters;
            }

            public string Name { get; private set; }

            public string Path { get; private set; }

            public Dictionary<string, string> Parameters { get; private set; }

            public static RouteSegment Parse(string name, string query)
            {
                // Path keeps the raw, still-encoded query text, while Parameters holds the decoded
                // values.
                var path = string.IsNullOrEmpty(query) ? name : name + "?" + query;
                return new RouteSegment(name, path, ParsedRoute.ParseQuery(query));
            }
        }

        #endregion
    }
}
