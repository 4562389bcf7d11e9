/*
 * Drives NavigationService through route strings and close calls, and checks which view models are
 * shown, closed and on top. Each test starts a fresh app with NavigationTestApp.Start, which
 * returns the service and a recorder of presented and closed requests. Unless startMain is false,
 * Main is already shown and is views.Shown[0]. A route is a path with an optional query, an
 * optional absolute "://" prefix, and options after a "|". The tests read the presentation values
 * the service attaches to each request: navigation name, deck, presentation type and the reshow
 * flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using Phoenix.Core;
using Xunit;
using Zenvimex.Core;
using Zenvimex.Core.ViewModels;
using Zenvimex.Tests.Support;

namespace Zenvimex.Tests.Core
{
    public class NavigationTests
    {
        /// <summary>
        /// Main's request carries no NavigationNameKey, so this yields null for it, which is why
        /// the first test expects null before "home".
        /// </summary>
        static string Name(MvxViewModelRequest request) => request.PresentationValues.TryGetValue(NavigationService.NavigationNameKey, out var name) ? name : null;

        /// <summary>
        /// The cast throws InvalidCastException for any request not built around an existing view
        /// model instance.
        /// </summary>
        static IMvxViewModel Instance(MvxViewModelRequest request) => ((MvxViewModelInstanceRequest)request).ViewModelInstance;

        [Fact]
        public async Task TheAppStartsOnMainAndARouteOpensItsTabInTheMainDeck()
        {
            var (navigation, views) = NavigationTestApp.Start();
            var targets = new List<string>();
            // Collects the Target of every PhxNavigationMessage. GC.KeepAlive at the end keeps the
            // subscription token referenced until all navigation in the test has happened.
            var token = Mvx.Resolve<IMvxMessenger>().Subscribe<PhxNavigationMessage>(x => targets.Add(x.Target));

            // The published target drops the leading slash, as the expected
            // "home?UserHistory=true" shows. The query value arrives as the string "true" in the
            // parameter bundle.
            var home = Assert.IsType<TabTestViewModel>(await navigation.NavigateToAsync("/home?UserHistory=true"));

            Assert.Same(Instance(views.Shown[0]), Assert.IsType<MainTestViewModel>(navigation.MainViewModel));
            Assert.Equal(new[] { null, "home" }, views.Shown.Select(Name));
            Assert.Same(home, Instance(views.LastShown));
            Assert.Equal("Tab", views.LastShown.PresentationValues[NavigationService.PresentationTypeKey]);
            // home is presented as a Tab in main_deck.
            Assert.Equal("main_deck", views.LastShown.PresentationValues[NavigationService.DeckKey]);
            Assert.Equal("true", home.ParameterBundle.Data["UserHistory"]);
            Assert.Equal(new[] { "home?UserHistory=true" }, targets);
            Assert.Same(home, navigation.CurrentTopViewModel);
            GC.KeepAlive(token);
        }

        /// <summary>
        /// The cases are a bare name, extra query pairs, a percent-encoded value ("%20" becomes a
        /// space), options after "|" that are not parameters, and an absolute route whose last
        /// segment is the screen shown. An empty key marks a route expected to carry no parameters.
        /// </summary>
        [Theory]
        [InlineData("home", "home", "", "")]
        [InlineData("/home?UserHistory=true&row=2", "home", "UserHistory", "true")]
        [InlineData("collection?title=My%20List", "collection", "title", "My List")]
        [InlineData("collection?title=X|AwaitClose=false", "collection", "title", "X")]
        [InlineData("://main/anytime/collection?title=X", "collection", "title", "X")]
        public async Task ARouteNamesTheScreenItOpensAndItsQueryBecomesTheParameters(string route, string name, string key, string value)
        {
            var (navigation, views) = NavigationTestApp.Start();

            var shown = (PhxViewModel)await navigation.NavigateToAsync(route);

            Assert.Same(shown, Instance(views.LastShown));
            Assert.Equal(name, Name(views.LastShown));
            if (key.Length > 0)
            {
                Assert.Equal(value, shown.ParameterBundle.Data[key]);
                // The decoded value appears both in the view model's bundle and in the request's
                // ParameterValues.
                Assert.Equal(value, views.LastShown.ParameterValues[key]);
            }
            else
            {
                Assert.Empty(shown.ParameterBundle.Data);
            }
        }

        /// <summary>
        /// "home/nowhere" opens home before stopping at the unknown segment, so two are shown: Main
        /// plus home. A blank route or an unknown single name leaves only Main. Every case yields
        /// null.
        /// </summary>
        [Theory]
        [InlineData("nowhere", 1)]
        [InlineData("home/nowhere", 2)]
        [InlineData("   ", 1)]
        public async Task AnUnknownRouteOpensNothingAfterItsKnownScreens(string route, int shown)
        {
            var (navigation, views) = NavigationTestApp.Start();

            Assert.Null(await navigation.NavigateToAsync(route));
            Assert.Equal(shown, views.Shown.Count);
        }

        [Fact]
        public async Task AQueryParameterReachesTheInitMethodOfItsName()
        {
            var (navigation, _) = NavigationTestApp.Start();

            // The title query pair is expected to end up in the Title property.
            var collection = (CollectionTestViewModel)await navigation.NavigateToAsync("collection?title=Dramas");

            Assert.Equal("Dramas", collection.Title);
        }

        [Fact]
        public async Task AnAbsoluteRouteClosesEveryScreenAboveMainThenOpensItsScreensInOrder()
        {
            var (navigation, views) = NavigationTestApp.Start();
            var home = await navigation.NavigateToAsync("home");
            var synopsis = await navigation.NavigateToAsync("synopsis?id=1");
            var login = await navigation.NavigateToAsync("login");
            // Clearing Shown leaves only what the absolute route itself presents to be checked.
            views.Shown.Clear();

            // "AnimateClose=false" after the "|" shows up as "False" under AnimatedKey in every
            // close hint. The path names the deck host, then anytime, then collection.
            var collection = await navigation.NavigateToAsync("://main/anytime/collection?title=X|AwaitClose=true&AnimateClose=false");

            // Screens close top-down, in the reverse of the order they opened: login, synopsis,
            // home. Main is never among them.
            Assert.Equal(new IMvxViewModel[] { login, synopsis, home }, views.Closed);
            Assert.All(views.CloseHints, x => Assert.Equal("False", x.Body.Data[NavigationService.AnimatedKey]));
            Assert.Equal(new[] { "anytime", "collection" }, views.Shown.Select(Name));
            Assert.Same(collection, navigation.CurrentTopViewModel);
            Assert.DoesNotContain(navigation.MainViewModel, views.Closed);
        }

        [Fact]
        public async Task AFlowRouteRunsTheWorkerRegisteredUnderItsFlowIdWithTheRouteParameters()
        {
            // Runs is static and shared across tests, so it is emptied first; otherwise runs left
            // by other tests would make Assert.Single fail.
            RecordingFlowWorker.Runs.Clear();
            var (navigation, views) = NavigationTestApp.Start();

            // A flow route presents nothing and yields null, so only Main stays shown.
            Assert.Null(await navigation.NavigateToAsync("auth_flow?source=menu"));

            var run = Assert.Single(RecordingFlowWorker.Runs);
            Assert.Equal("menu", run.Parameters["source"]);
            // The worker sees the route name without its query in the request of its navigation
            // context.
            Assert.Equal("auth_flow", run.NavigationContext.Request.Name);
            Assert.Single(views.Shown);
        }

        [Fact]
        public async Task TheDeckHostOpensBeforeTheFirstScreenOfItsDeckAndBecomesMain()
        {
            // With Main not shown first, routing to a screen of the main deck presents the deck
            // host "main" before home and records it as MainViewModel.
            var (navigation, views) = NavigationTestApp.Start(startMain: false);

            await navigation.NavigateToAsync("home");

            Assert.Equal(new[] { "main", "home" }, views.Shown.Select(Name));
            Assert.Same(Instance(views.Shown[0]), navigation.MainViewModel);
        }

        [Fact]
        public async Task ATabReplacesTheOtherTabsOfItsDeckButNotTheDeckHost()
        {
            var (navigation, views) = NavigationTestApp.Start();
            var home = (TabTestViewModel)await navigation.NavigateToAsync("home");

            // Opening another tab of the same deck closes home and finalizes it, while Main stays
            // open.
            var anytime = await navigation.NavigateToAsync("anytime");

            Assert.Equal(new IMvxViewModel[] { home }, views.Closed);
            Assert.True(home.Finalized);
            Assert.Same(anytime, navigation.CurrentTopViewModel);
        }

        [Fact]
        public async Task NavigatingToAnOpenTabReshowsItWithTheNewParameters()
        {
            var (navigation, views) = NavigationTestApp.Start();
            var home = await navigation.NavigateToAsync("home?row=1");
            await navigation.NavigateToAsync("synopsis?id=7");

            // home is still open under synopsis, so this route reshows that same instance. The
            // reshow updates row to "2" and sets ReshowKey, instead of making a new view model.
            var again = (PhxViewModel)await navigation.NavigateToAsync("home?row=2");

            Assert.Same(home, again);
            Assert.Equal("2", again.ParameterBundle.Data["row"]);
            Assert.Equal("True", views.LastShown.PresentationValues[NavigationService.ReshowKey]);
            Assert.Same(home, navigation.CurrentTopViewModel);
        }

        [Fact]
        public async Task BackStackedScreensStackAndClosingOneBringsBackTheOneBelow()
        {
            var (navigation, views) = NavigationTestApp.Start();
            // Each browser route gives its own instance, stacked on the one before, unlike tabs,
            // which are reused.
            var first = await navigation.NavigateToAsync("browser?url=a");
            var second = await navigation.NavigateToAsync("browser?url=b");
            Assert.NotSame(first, second);

            // Closing the top browser returns true and presents the first browser again, marked
            // with ReshowKey "True".
            Assert.True(await navigation.NavigateCloseAsync(second));

            Assert.Equal(new IMvxViewModel[] { second }, views.Closed);
            Assert.Same(first, navigation.CurrentTopViewModel);
            Assert.Same(first, Instance(views.LastShown));
            Assert.Equal("True", views.LastShown.PresentationValues[NavigationService.ReshowKey]);
        }

        [Fact]
        public async Task ClosingAScreenBringsBackTheScreenOpenedJustBeforeIt()
        {
            var (navigation, views) = NavigationTestApp.Start();
            await navigation.NavigateToAsync("synopsis?id=1");
            var collection = await navigation.NavigateToAsync("collection?title=More");
            var login = await navigation.NavigateToAsync("login");

            // After login closes, collection, the screen opened just before login, is on top
            // again, not synopsis.
            Assert.True(await navigation.NavigateCloseAsync(login));

            Assert.Same(collection, navigation.CurrentTopViewModel);
            Assert.Same(collection, Instance(views.LastShown));
        }

        [Fact]
        public async Task AScreenThatPresentsItsDeckTakesEachFurtherRouteToItAsAnUpdate()
        {
            var (navigation, views) = NavigationTestApp.Start();
            // synopsis presents its own deck. A second synopsis route hands its parameters to that
            // same instance as one entry in Updates, instead of opening another screen or closing
            // anything.
            var deck = (TabTestViewModel)await navigation.NavigateToAsync("synopsis?id=1");

            var again = await navigation.NavigateToAsync("synopsis?id=2");

            Assert.Same(deck, again);
            Assert.Equal("2", Assert.Single(deck.Updates)["id"]);
            Assert.Equal("True", views.LastShown.PresentationValues[NavigationService.ReshowKey]);
            Assert.Empty(views.Closed);
        }

        [Fact]
        public async Task ClosingAFlowScreenClosesTheScreensAboveItAndEndsItsFlowUnsuccessfully()
        {
            var (navigation, views) = NavigationTestApp.Start();
            var login = (FlowTestViewModel)await navigation.NavigateToAsync("login");
            var browser = await navigation.NavigateToAsync("browser");

            // Closing login first closes browser, which sits above it, then login, and completes
            // login's flow with an unsuccessful receipt. A second close of the already closed
            // login returns false.
            Assert.True(await navigation.NavigateCloseAsync(login));

            Assert.Equal(new IMvxViewModel[] { browser, login }, views.Closed);
            var receipt = await login.FlowCompletionSource.Task;
            Assert.False(receipt.Success);
            Assert.False(await navigation.NavigateCloseAsync(login));
        }

        [Fact]
        public async Task ABrowserPageReadsItsEncodedUrlAndClosesItselfOnACloseLink()
        {
            var (navigation, views) = NavigationTestApp.Start();
            var home = await navigation.NavigateToAsync("home");

            // The url query value is percent-decoded once into URL.
            var browser = (BrowserViewModel)await navigation.NavigateToAsync("browser?url=https%3A%2F%2Fexample.test%2Fjoin%3Fa%3D1");
            Assert.Equal("https://example.test/join?a=1", browser.URL);

            // Processing the close link makes the browser close itself through the service,
            // returning to home.
            browser.ProcessRequestCommand.Execute(new Uri("switch://close"));

            Assert.Equal(new IMvxViewModel[] { browser }, views.Closed);
            Assert.Same(home, navigation.CurrentTopViewModel);
        }

        [Fact]
        public async Task ClosingADeckByNameClosesAllItsScreensButMain()
        {
            var (navigation, views) = NavigationTestApp.Start();
            var home = await navigation.NavigateToAsync("home");
            var login = await navigation.NavigateToAsync("login");
            var browser = await navigation.NavigateToAsync("browser");

            // Closing dialog_deck by name closes its screens top-down, browser then login, and
            // leaves home and Main. With nothing left in the deck, a second call returns false.
            Assert.True(await navigation.NavigateCloseAsync("dialog_deck"));
            Assert.False(await navigation.NavigateCloseAsync("dialog_deck"));

            Assert.Equal(new IMvxViewModel[] { browser, login }, views.Closed);
            Assert.Same(home, navigation.CurrentTopViewModel);
        }

        [Fact]
        public async Task AnEmbeddedViewModelIsLoadedWithItsParametersButNotShown()
        {
            var (navigation, views) = NavigationTestApp.Start();
            var parameters = new MvxBundle(new Dictionary<string, string> { { "title", "Promo" } });

            // NavigationRouteRequest builds the instance and loads it with the bundle without
            // presenting it, so Shown still holds only Main. Its request name is the type name,
            // and the service can still close it.
            var request = navigation.NavigationRouteRequest(typeof(CollectionTestViewModel), null, parameters);

            var embedded = Assert.IsType<CollectionTestViewModel>(request.ViewModelInstance);
            Assert.Equal("Promo", embedded.Title);
            Assert.Equal("CollectionTestViewModel", embedded.NavigationRequest.Name);
            Assert.Single(views.Shown);
            Assert.True(await navigation.NavigateCloseAsync(embedded));
            Assert.Equal(new IMvxViewModel[] { embedded }, views.Closed);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public async Task AScreenOpensOnlyWhenItsEntryCriteriaAreMet(bool allowed)
        {
            var (navigation, views) = NavigationTestApp.Start();
            var home = await navigation.NavigateToAsync("home");
            // LiveAllowed is static, so the finally restores true for the tests that follow.
            NavigationTestApp.LiveAllowed = allowed;
            try
            {
                var live = await navigation.NavigateToAsync("live");

                // When allowed, live opens and home is closed. When refused, the route yields null
                // and home stays on top, still open.
                Assert.Equal(allowed, live != null);
                Assert.Equal(allowed ? live : home, navigation.CurrentTopViewModel);
                Assert.Equal(allowed, views.Closed.Contains(home));
            }
            finally
            {
                NavigationTestApp.LiveAllowed = true;
            }
        }

        [Fact]
        public async Task WhileTheLoadingPromptLocksNavigationRoutesAndClosesAreRefused()
        {
            var (navigation, views) = NavigationTestApp.Start();
            var home = await navigation.NavigateToAsync("home");

            // The installing route opens a LoadingViewModel that locks navigation.
            var loading = (LoadingViewModel)await navigation.NavigateToAsync("installing");

            Assert.True(navigation.Locked);
            // While locked, routes yield null, closes return false, and even the loading screen's
            // own CloseCommand leaves it on top. Only Cancel unlocks navigation and closes the
            // screen, bringing home back.
            Assert.Null(await navigation.NavigateToAsync("anytime"));
            Assert.False(await navigation.NavigateCloseAsync(home));
            loading.CloseCommand.Execute(null);
            Assert.Same(loading, navigation.CurrentTopViewModel);

            Assert.True(await loading.Cancel());
            Assert.False(navigation.Locked);
            Assert.Same(home, navigation.CurrentTopViewModel);
            Assert.Equal(new IMvxViewModel[] { loading }, views.Closed);
        }
    }
}
