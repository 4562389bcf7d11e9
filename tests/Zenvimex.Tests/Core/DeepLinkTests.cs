/*
 * Checks the deep-link service and its converter through DeepLinkHost: queuing and following a
 * link, the route each built-in rule fills from a link, the default path and error category for
 * links no rule can fill, rules from XML or JSON setup replacing the built-in ones, and a rule
 * surviving a round trip through XML. Every test calls DeepLinkHost.Register before resolving the
 * service or converting a link. DeeplinkToNavPath yields a parsedValue and an errorMessage, and
 * the tests read the two together.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using MvvmCross.Platform;
using Newtonsoft.Json.Linq;
using Phoenix.Core;
using Zenvimex.Tests.Support;
using Xunit;

namespace Zenvimex.Tests.Core
{
    public class DeepLinkTests
    {
        [Fact]
        public async Task AQueuedLinkIsFollowedOnceToTheScreenItsRuleNames()
        {
            DeepLinkHost.Register();
            var deeplinks = Mvx.Resolve<IPhxDeeplinkService>();

            // Queuing a well-formed link returns true and completes the awaitable task, so code
            // awaiting a link can go on at once.
            Assert.True(deeplinks.QueueDeeplink("zenvimexgo://open#/live/ZNW"));
            Assert.True(deeplinks.HasDeeplinkAwaitableTask.Task.IsCompleted);

            // Following the link shows the main screen, then the rule's route, live?id=ZNW, whose
            // id is the code after #/live/.
            Assert.True(await deeplinks.TryToNavigateToDeepLink());
            Assert.Equal(new[] { "main", "live?id=ZNW" }, DeepLinkHost.Shown);
            // Following consumes the link: nothing stays queued, HasDeeplinkAwaitableTask now
            // holds a task not yet completed, and a second attempt returns false.
            Assert.False(deeplinks.HasDeeplinkQueued);
            Assert.False(deeplinks.HasDeeplinkAwaitableTask.Task.IsCompleted);
            Assert.False(await deeplinks.TryToNavigateToDeepLink());
        }

        [Fact]
        public async Task ABlankLinkIsRefusedALaterLinkReplacesTheQueuedOneAndAFailedLinkIsDropped()
        {
            DeepLinkHost.Register();
            var deeplinks = Mvx.Resolve<IPhxDeeplinkService>();

            // A whitespace-only link is refused: nothing is queued and the awaitable task stays
            // pending.
            Assert.False(deeplinks.QueueDeeplink(" "));
            Assert.False(deeplinks.HasDeeplinkQueued);
            Assert.False(deeplinks.HasDeeplinkAwaitableTask.Task.IsCompleted);

            deeplinks.QueueDeeplink("zenvimexgo://open#/live/ZNW");
            // The second link, padded with spaces, replaces the first, so only it is followed
            // below.
            deeplinks.QueueDeeplink(" zenvimexgo://open#/nowhere ");

            // The link matches no rule: the default route opens, but the link counts as not followed.
            Assert.False(await deeplinks.TryToNavigateToDeepLink());
            // home rather than live?id=ZNW shows the first link was dropped, and the failed link
            // is not kept either.
            Assert.Equal(new[] { "main", "home" }, DeepLinkHost.Shown);
            Assert.False(deeplinks.HasDeeplinkQueued);
        }

        [Theory]
        [InlineData("zenvimexgo://open#/live/ZNW", "://main/live?id=ZNW")]
        [InlineData("zenvimexgo://open#/shows/12/episode/34", "://main/home/synopsis?id=34&showId=12")]
        [InlineData("zenvimexgo://open#/movie/789", "://main/home/synopsis?id=unknowAssetId&showId=789")]
        [InlineData("zenvimexgo://open#/settings", "://main/home/settings")]
        [InlineData("zenvimexgo://open#/explore?menuitem=ONDEMAND&seeAll=true&filter=latest&title=New", "://main/anytime/collection?title=New&showAll=true&filter=latest")]
        [InlineData("zenvimexgo://open#/explore?menuitem=ONDEMAND&seeAll=false&filter=latest", "://main/anytime?filter=latest")]
        [InlineData("zenvimexgo://open#/play?origin=/movie/789", "media_flow?assetInfo=%2Fmovie%2F789&showIdKey=movie")]
        [InlineData("zenvimexgo%3A%2F%2Fopen%23%2Fsettings", "://main/home/settings")]
        public async Task EachBuiltInRuleFillsItsRouteFromTheLinkAndDropsUnfilledOptionalParameters(string link, string route)
        {
            // Traced cases: #/shows/12/episode/34 fills id=34 and showId=12; #/movie/789 has no
            // asset id, so the route carries unknowAssetId; seeAll=false drops title and showAll
            // and keeps filter=latest; the play rule escapes its origin as %2Fmovie%2F789; the
            // last link is the settings link percent-encoded and gives the same route.
            var result = await DeepLinkHost.Register().DeeplinkToNavPath(link);

            // A rule that fills its route reports no error at all.
            Assert.Null(result.errorMessage);
            Assert.Equal(route, result.parsedValue);
        }

        [Theory]
        [InlineData("zenvimexgo://open#/shows/12", ErrorCategoryConstants.DeeplinkInvalidPathFound)]
        [InlineData("zenvimexgo://open#/nowhere/1", ErrorCategoryConstants.DeeplinkNoValidPathFound)]
        [InlineData("zenvimexgo://settings", ErrorCategoryConstants.DeeplinkNoValidPathFound)]
        [InlineData("not a link", ErrorCategoryConstants.DeeplinkNoValidPathFound)]
        [InlineData("", ErrorCategoryConstants.DeeplinkNoValidPathFound)]
        public async Task ALinkNoRuleCanFillGoesToTheDefaultPathWithItsError(string link, ErrorCategoryConstants error)
        {
            // #/shows/12 lacks the episode part and gets DeeplinkInvalidPathFound; an unknown
            // path, a link without the #/ fragment, plain text and the empty string all get
            // DeeplinkNoValidPathFound.
            var result = await DeepLinkHost.Register().DeeplinkToNavPath(link);

            // Whatever the error, the result still carries the default path, so navigation always
            // has somewhere to go.
            Assert.Equal(DeepLinkHost.DefaultPath, result.parsedValue);
            Assert.Equal(error, result.errorMessage.Category);
        }

        [Theory]
        [InlineData("xml")]
        [InlineData("json")]
        public async Task RulesFromTheSetupBundleReplaceTheBuiltInRules(string format)
        {
            // Both formats give one rule, #/channel/<code> to ://main/live?id={code}, and the
            // default path ://main/live.
            var converter = DeepLinkHost.Register();
            if (format == "xml")
            {
                converter.SetupWithXMLConfig(XElement.Parse(@"<deeplinking><defaultPath>://main/live</defaultPath><infos>
                    <info matchingRegex=""^(#/channel)"" navigationPath=""://main/live?id={code}""><validPairs><channel>code</channel></validPairs></info>
                </infos></deeplinking>"));
            }
            else
            {
                converter.SetupWithJSONConfig(JToken.Parse(@"{ ""defaultPath"": ""://main/live"", ""infos"": [
                    { ""matchingRegex"": ""^(#/channel)"", ""navigationPath"": ""://main/live?id={code}"", ""validPairs"": { ""channel"": ""code"" } } ] }"));
            }

            // ZKD fills {code}, while the settings link, which a built-in rule fills, now finds no
            // rule and falls to the new default path.
            var channel = await converter.DeeplinkToNavPath("zenvimexgo://open#/channel/ZKD");
            var settings = await converter.DeeplinkToNavPath("zenvimexgo://open#/settings");

            Assert.Equal("://main/live?id=ZKD", channel.parsedValue);
            Assert.Null(channel.errorMessage);
            Assert.Equal("://main/live", settings.parsedValue);
            Assert.Equal(ErrorCategoryConstants.DeeplinkNoValidPathFound, settings.errorMessage.Category);
        }

        [Fact]
        public void ARuleConvertedBackReadsAsTheSameRule()
        {
            // The rule is read from JSON, written back as an XElement by ConvertBack and read
            // again; its regex, navigation path and valid pairs must come through unchanged.
            var rule = new Zenvimex.Core.DeeplinkInfo().Convert(JToken.Parse(@"{ ""matchingRegex"": ""^(#/channel)"", ""navigationPath"": ""://main/live?id={code}"", ""validPairs"": { ""channel"": ""code"" } }"), null, null, null);

            var back = new Zenvimex.Core.DeeplinkInfo().Convert((XElement)rule.ConvertBack(rule, typeof(XElement), null, null), null, null, null);

            Assert.Equal("^(#/channel)", back.MatchingRegex);
            Assert.Equal("://main/live?id={code}", back.NavPath);
            Assert.Equal(rule.ValidPairs, back.ValidPairs);
        }
    }
}
