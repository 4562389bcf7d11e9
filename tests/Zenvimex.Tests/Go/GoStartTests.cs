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

namespace Zenvimex.Tests.Go
{
    /// <summary>
    /// The rules of the Go app's screens that the jobs rest on and no host test checks, at its core
    /// (003's ZenvimexApp against the headend stand-in, without its Android views); its start
    /// through the host is GoAppTests'.
    /// </summary>
    public class GoStartTests : IClassFixture<AndroidHost.HeadendProcess>
    {
        readonly RecordingViewDispatcher _views;

        public GoStartTests(AndroidHost.HeadendProcess server)
        {
            _views = HeadendHost.StartGo(server);
        }

        static IZenvimexAuthenticationSession Session => Mvx.Resolve<IZenvimexAuthenticationSession>();

        /// <summary>Starts the app with anna's sign-in kept from before; returns the home page.</summary>
        async Task<HomeCatalogViewModel> StartSignedIn()
        {
            Assert.True((await Session.Login("anna", "sunflower42")).Success);
            HeadendHost.StartApp();
            return _views.WaitFor<HomeCatalogViewModel>(x => x.Items.Count > 0);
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
