using System;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Platform;
using Phoenix.Core;
using Xunit;
using Zenvimex.API.Authentication;
using Zenvimex.Core;
using Zenvimex.Core.Carousels;
using Zenvimex.Go.Core;
using Zenvimex.Tests.Support;

namespace Zenvimex.Tests.Play
{
    /// <summary>
    /// The Play app (005's PlayTVApp on a TV box) against the headend stand-in: its start, the
    /// sign-in gate, and the rules of its TV screens.
    /// </summary>
    public class PlayStartTests : IClassFixture<HeadendServer>
    {
        readonly HeadendServer _server;

        public PlayStartTests(HeadendServer server)
        {
            _server = server;
        }

        [Fact]
        public async Task ASignedInBoxStartsOnTheHomeRowsOfTheServer()
        {
            var views = PlayHost.Start(_server);
            Assert.True((await Mvx.Resolve<IZenvimexAuthenticationSession>().Login("anna", "sunflower42")).Success);

            PlayHost.LaunchMain();

            var main = await views.Shown<MainViewModel>();
            var home = await views.Shown<HomeCatalogViewModel>();
            await PlayHost.Until(() => home.Items.Count > 0 && home.Items[1].ItemCount == 8, "the home rows never loaded");
            Assert.True(main.SetupSuccess);
            Assert.Contains(main.MenuViewModel.MainMenuItems, item => item.DeepLinkPath == "/home");
            Assert.Equal(
                new[] { "Featured", "On now", "Continue watching", "My watchlist", "New movies", "Popular shows", "Trending now", "Latest episodes", "Free to watch" },
                home.Items.Cast<CatalogViewModel>().Select(row => row.Title));
            Assert.Empty(_server.Unanswered);
        }

        [Fact]
        public async Task ASignedOutBoxSignsInAtTheGateBeforeHome()
        {
            var views = PlayHost.Start(_server);
            PlayHost.LaunchMain();

            var login = await views.Shown<LoginViewModel>();
            login.Username = "anna";
            login.Password = "sunflower41";
            login.LoginCommand.Execute();
            var error = await views.Shown<PromptViewModel>();
            Assert.Equal("AF4001", error.Message.Id);
            Assert.False(Mvx.Resolve<IZenvimexAuthenticationSession>().IsAuthenticated);

            var count = views.Shown.Count;
            error.SelectIndexCommand.Execute(0);
            var again = await views.Shown<LoginViewModel>(count);
            Assert.Equal("anna", again.Username);
            again.Password = "sunflower42";
            again.LoginCommand.Execute();

            await views.Shown<HomeCatalogViewModel>();
            Assert.True(Mvx.Resolve<IZenvimexAuthenticationSession>().IsAuthenticated);
        }
    }
}
