using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using MvvmCross.Platform;
using Phoenix.Core;
using Xunit;
using Zenvimex.API.Authentication;
using Zenvimex.Core;
using Zenvimex.Core.Carousels;
using Zenvimex.Go.Core;
using Zenvimex.Tests.Support;

namespace Zenvimex.Tests.Go
{
    /// <summary>
    /// The rules of the Go app's screens that the jobs rest on, at its core (003's ZenvimexApp
    /// against the headend stand-in, without its Android views); its start through the host is
    /// GoAppTests'.
    /// </summary>
    public class GoStartTests : IClassFixture<HeadendServer>
    {
        readonly RecordingViewDispatcher _views;
        readonly TestPlatformProperties _platform;

        public GoStartTests(HeadendServer server)
        {
            _views = HeadendHost.StartGo(server);
            _platform = (TestPlatformProperties)Mvx.Resolve<IPlatformProperties>();
        }

        static IZenvimexAuthenticationSession Session => Mvx.Resolve<IZenvimexAuthenticationSession>();

        /// <summary>Starts the app with anna's sign-in kept from before; returns the home page.</summary>
        async Task<HomeCatalogViewModel> StartSignedIn()
        {
            Assert.True((await Session.Login("anna", "sunflower42")).Success);
            HeadendHost.StartApp();
            return _views.WaitFor<HomeCatalogViewModel>(x => x.Items.Count > 0);
        }

        [Fact]
        public async Task TheSynopsisDeckKeepsAtMostFiveViewsAndRecyclesThemForLaterPages()
        {
            var navigation = Mvx.Resolve<IPhxNavigationService>();
            var ids = Enumerable.Range(1, 7).Select(i => "mv100" + i).ToList();
            foreach (var id in ids)
            {
                await navigation.NavigateToAsync("synopsis?id=" + id + "&provider=SWITCH&isLiveEvent=False");
            }
            var deck = _views.WaitFor<SynopsisDeckViewModel>();
            // The deck's view shows each change and lets the deck go on.
            deck.PropertyChanged += (s, e) => (e as SynopsisDeckPropertyChangedEventArgs)?.TaskCompletionSource.TrySetResult(true);

            Assert.Equal(7, deck.DataStackSize);
            Assert.Equal(5, deck.ViewBufferSize);
            Assert.Equal("mv1001", deck.SynopsisViewModelBuffer[0].Properties["id"]);
            Assert.Equal("mv1007", deck.SynopsisViewModelBuffer.Last().Properties["id"]);

            Assert.True(await deck.HandleBack());
            Assert.Equal(6, deck.DataStackSize);
            Assert.Equal(5, deck.ViewBufferSize);
            Assert.True(await deck.HandleBack());
            Assert.True(await deck.HandleBack());
            Assert.Equal(4, deck.DataStackSize);
            Assert.Equal(4, deck.ViewBufferSize);
        }

        [Theory]
        [InlineData(ClassificationCategory.MA, ClassificationCategory.MA)]
        [InlineData(ClassificationCategory.M, ClassificationCategory.PG)]
        [InlineData(ClassificationCategory.G, ClassificationCategory.G)]
        public async Task PickingAClassificationAllowsUpToARestrictedOneOrRestrictsAnAllowedOne(ClassificationCategory picked, ClassificationCategory level)
        {
            await StartSignedIn();
            Assert.True((await Session.SetParentalLevel(ClassificationCategory.M)).Success);
            var parental = (ParentalViewModel)await Mvx.Resolve<IPhxNavigationService>().NavigateToAsync("parental");
            var selections = _views.WaitFor<ParentalViewModel>(x => x.ClassificationSelections?.Count == 5).ClassificationSelections;
            Assert.Equal(new[] { false, false, true, true, true }, selections.Select(x => x.Selected));

            parental.SelectClassificationCommand.Execute(selections.Single(x => x.Identifier == picked));

            await Eventually(() => Session.ParentalLevel == level && parental.ClassificationSelections.Count(x => x.Selected) == (int)level - 1);
        }

        [Fact]
        public async Task OfflineAtStartOffersARetryThatGoesOnOnlyOnceConnected()
        {
            _platform.ConnectionType = ConnectionType.None;
            HeadendHost.StartApp();
            var offline = _views.WaitFor<OfflineViewModel>(x => x.Selections != null);
            var retry = offline.Selections.Single();

            offline.SelectCommand.Execute(retry);
            await Task.Delay(500);
            Assert.False(offline.FlowCompletionSource.Task.IsCompleted);

            _platform.ConnectionType = ConnectionType.Wifi;
            offline.SelectCommand.Execute(retry);
            Assert.True((await offline.FlowCompletionSource.Task).Success);
            _views.WaitFor<MarketingViewModel>();
        }

        static async Task Eventually(System.Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++)
            {
                await Task.Delay(50);
            }
            Assert.True(condition());
        }
    }
}
