/*
 * Checks how ZenvimexSetupBundle is built from either form the headend can send: a zip holding
 * bundle XML, copy and FAQ files, or a configuration JSON. It also checks how the bundle falls
 * back to built-in copy and defaults when loading fails. Service tests register SetupBundleHost's
 * stub API service and fetch through it; setting tests parse a small XML fragment through Load.
 * CoreHost.Reset runs before every build so that no registration carries over between tests.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using MvvmCross.Platform;
using Phoenix.Core;
using Zenvimex.Core;
using Zenvimex.Tests.Support;
using Xunit;

namespace Zenvimex.Tests.Core
{
    public class SetupBundleTests
    {
        /// <summary>
        /// Covers every section the JSON test reads: timer periods as a comma-separated string, one
        /// kids live channel, two menu groups, a version with a minimum and capabilities,
        /// deeplinking, EPG hours, the PIN challenge limit, copy, and three error entries, the last
        /// without an id.
        /// </summary>
        const string ConfigurationJson = @"{
  ""timerPeriods"": ""15,45"",
  ""channels"": [ { ""id"": ""7005"", ""code"": ""ZKD"", ""live"": ""true"", ""kids"": ""true"" } ],
  ""settings"": {
    ""menu"": { ""menuItems"": [
      [ { ""id"": ""HomeMenuItem"", ""text"": ""Home"", ""location"": ""MainMenu"", ""deepLinkPath"": ""/home"" } ],
      [ { ""id"": ""SearchMenuItem"", ""text"": ""Search"", ""location"": ""ToolBar"", ""deepLinkPath"": ""/search"" } ] ] },
    ""version"": { ""currentVersion"": ""6.0.0"", ""minimumVersion"": ""6.0"", ""capabilities"": { ""hdCapable"": true } },
    ""deeplinking"": { ""defaultPath"": ""/home"" },
    ""epgHours"": { ""hours"": 48 },
    ""pinChallengeLimit"": { ""value"": 5 }
  },
  ""default"": {
    ""copy"": { ""OK"": ""OK"" },
    ""error"": [
      { ""id"": ""AS4024"", ""display"": ""dialog"", ""message"": ""Your session has ended."" },
      { ""id"": ""AS4040"", ""display"": ""text"", ""message"": ""Not found."" },
      { ""display"": ""dialog"", ""message"": ""No id."" } ]
  }
}";

        static ZenvimexSetupBundle Load(string bundleXml)
        {
            CoreHost.Reset();
            // Only the parsed XML is passed; the other three arguments are null. Settings the
            // fragment leaves out therefore keep their defaults.
            return new ZenvimexSetupBundle().Convert(XElement.Parse(bundleXml), null, null, null);
        }

        [Fact]
        public async Task TheZippedBundleFromTheHeadendGivesMenuCopyChannelsVersionAndSettings()
        {
            CoreHost.Reset();
            SetupBundleHost.Register();
            // The v1_setup_bundle behaviour is switched on only for the zipped-bundle test; the
            // JSON test leaves it unset.
            Mvx.Resolve<IPhxBehaviours>().SetBoolBehaviourForKey("v1_setup_bundle", true);
            var service = SetupBundleHost.RegisterApiService(SetupBundleHost.Zip(SetupBundleHost.BundleXml, SetupBundleHost.CopyXml));

            var bundle = Assert.IsType<ZenvimexSetupBundle>(await service.FetchSetupBundleAsync());

            Assert.False(bundle.UsingFallback);
            Assert.Equal(new[] { MenuLocation.MainMenu, MenuLocation.ToolBar }, bundle.MenuItems.Select(x => x.MenuLocation));
            Assert.Equal(new[] { MenuItemIdentifier.SearchMenuItem, MenuItemIdentifier.Chromecast }, bundle.MenuItems[0].SupportedToolbarItems);
            Assert.Equal("OK", bundle.AppCopyManager.GetCopy("OK").StringValue);
            Assert.Equal("Signed out", bundle.AppCopyManager.GetErrorCopy("AS4024_title").StringValue);
            // Only AS4024 is listed as a dialog error from the zipped bundle.
            Assert.Equal(new[] { "AS4024" }, bundle.DialogErrors);
            Assert.Equal("ZKD", bundle.ChannelManager.Channels.Single(x => x.IsKids && x.IsLive).Code);
            Assert.Equal("5.1.0", bundle.Version.CurrentVersionIdentifier);
            Assert.Equal("/home", bundle.DeeplinkingConfig.Element("defaultPath").Value);
            Assert.Equal("KEY", bundle.AnalyticsConfig.Element("apikey").Value);
            Assert.Equal(48, bundle.EPGHours);
            // These settings come from SetupBundleHost's bundle XML, so they differ from the JSON
            // values used in the next test.
            Assert.Equal(new[] { 10, 30 }, bundle.TimerPeriods);
            Assert.Equal(0.9, bundle.ConsiderAssetComplete);
            Assert.False(bundle.WatchlistEnableUI);
            // The fetched zip is also written to Cache/setup.zip under SetupBundleHost.Root.
            Assert.True(File.Exists(Path.Combine(SetupBundleHost.Root, "Cache", "setup.zip")));
        }

        [Fact]
        public async Task TheConfigurationJsonGivesMenuCopyDialogErrorsChannelsVersionAndSettings()
        {
            CoreHost.Reset();
            SetupBundleHost.Register();
            var service = SetupBundleHost.RegisterApiService(Encoding.UTF8.GetBytes(ConfigurationJson));

            var bundle = Assert.IsType<ZenvimexSetupBundle>(await service.FetchSetupBundleAsync());
            // The JSON bundle's processing is awaited again through WaitForSetupJsonAsync before
            // any value is read.
            await SetupBundleHost.WaitForSetupJsonAsync();

            Assert.False(bundle.UsingFallback);
            Assert.Equal(new[] { MenuLocation.MainMenu, MenuLocation.ToolBar }, bundle.MenuItems.Select(x => x.MenuLocation));
            Assert.Equal("OK", bundle.AppCopyManager.GetCopy("OK").StringValue);
            Assert.Equal("Your session has ended.", bundle.AppCopyManager.GetErrorCopy("AS4024").StringValue);
            // Only "dialog" errors are kept; one without an id is listed as "noId".
            Assert.Equal(new[] { "AS4024", "noId" }, bundle.DialogErrors);
            Assert.Equal("ZKD", bundle.ChannelManager.Channels.Single(x => x.IsKids).Code);
            // The JSON's minimumVersion of 6.0 is above the app's version, so an upgrade is
            // required.
            Assert.True(bundle.Version.IsUpgradeRequired);
            Assert.True(bundle.HDCapable);
            Assert.Equal("/home", (string)bundle.DeeplinkingConfigJSON["defaultPath"]);
            Assert.Equal(48, bundle.EPGHours);
            Assert.Equal(5, bundle.PinChallengeLimit);
            // The string "15,45" is split on commas into 15 and 45.
            Assert.Equal(new[] { 15, 45 }, bundle.TimerPeriods);
        }

        [Theory]
        [InlineData("faq file missing")]
        [InlineData("copy file missing")]
        [InlineData("bundle XML broken")]
        [InlineData("timer period empty")]
        public async Task AZippedBundleThatFailsToLoadFallsBackToTheBuiltInCopyAndAnEmptyMenu(string fault)
        {
            CoreHost.Reset();
            SetupBundleHost.Register();
            // Each case spoils one input: the FAQ or copy file is left out of the zip, the XML
            // root is left unclosed, or a trailing comma leaves an empty timer period. Every case
            // is expected to end in the fallback.
            var bundleXml = fault == "bundle XML broken" ? "<setup>" : SetupBundleHost.BundleXml;
            if (fault == "timer period empty")
            {
                bundleXml = bundleXml.Replace("10,30", "10,30,");
            }
            var zip = SetupBundleHost.Zip(bundleXml, fault == "copy file missing" ? null : SetupBundleHost.CopyXml, fault == "faq file missing" ? null : "<faq/>");

            var bundle = await SetupBundleHost.Response(zip).ToProcessedSetupBundle();

            Assert.True(bundle.UsingFallback);
            Assert.Empty(bundle.MenuItems);
            Assert.Equal("Exit Zenvimex Go?", bundle.AppCopyManager.GetCopy("ConfirmExitDlgTitle").StringValue);
            // Built-in copy holds only its own strings, so a key the bundle would have supplied,
            // such as OK, reports IdFailure.
            Assert.True(bundle.AppCopyManager.GetCopy("OK").IdFailure);
        }

        /// <summary>
        /// Whitespace around the number is accepted. Text or an empty element keeps the default of
        /// 10.
        /// </summary>
        [Theory]
        [InlineData("<pinLockoutTimeout>15</pinLockoutTimeout>", 15)]
        [InlineData("<pinLockoutTimeout> 15 </pinLockoutTimeout>", 15)]
        [InlineData("<pinLockoutTimeout>soon</pinLockoutTimeout>", 10)]
        [InlineData("<pinLockoutTimeout></pinLockoutTimeout>", 10)]
        public void ANumberSettingThatIsNotANumberKeepsItsDefault(string element, int expected)
        {
            Assert.Equal(expected, Load("<setup>" + element + "</setup>").PinLockoutTimeout);
        }

        /// <summary>
        /// "1" also counts as true. An unreadable value keeps the default, which "maybe" shows to
        /// be true.
        /// </summary>
        [Theory]
        [InlineData("true", true)]
        [InlineData("1", true)]
        [InlineData("false", false)]
        [InlineData("maybe", true)]
        public void AFlagSettingReadsTrueOrFalseAndKeepsItsDefaultOtherwise(string value, bool expected)
        {
            Assert.Equal(expected, Load("<setup><watchlist enableUI=\"" + value + "\" /></setup>").WatchlistEnableUI);
        }

        /// <summary>
        /// "10.0" requires an upgrade even though it sorts below "5.0.0" as text, so the expected
        /// results imply parts are compared as numbers. "4.10.2" does not, since its first part 4
        /// is below 5. "5.0" counts as equal. A suffixed, empty or non-numeric minimum never
        /// requires one.
        /// </summary>
        [Theory]
        [InlineData("5.0.1", true)]
        [InlineData("10.0", true)]
        [InlineData("5.0", false)]
        [InlineData("4.10.2", false)]
        [InlineData("5.0.0-beta", false)]
        [InlineData("", false)]
        [InlineData("latest", false)]
        public void AnUpgradeIsRequiredOnlyWhenTheAppIsOlderThanTheMinimumVersion(string minimumVersion, bool required)
        {
            // The app is version 5.0.0 (CoreHost).
            var bundle = Load("<setup><version minimumVersion=\"" + minimumVersion + "\" currentVersion=\"11.0\" /></setup>");

            Assert.Equal(required, bundle.Version.IsUpgradeRequired);
        }

        [Fact]
        public void WithFallbackResetsTheSettingsOfAnEarlierLoadAndRefillsItsCopyInPlace()
        {
            var bundle = Load(SetupBundleHost.BundleXml);
            var copy = bundle.AppCopyManager;

            // Runs on a bundle already loaded from XML. It clears the menu and the client config
            // endpoint and restores default EPG hours and timer periods. The same copy manager
            // object is kept, refilled with built-in copy.
            bundle.WithFallback();

            Assert.True(bundle.UsingFallback);
            Assert.Same(copy, bundle.AppCopyManager);
            Assert.Equal("No internet connection", copy.GetCopy("OfflineTitle").StringValue);
            Assert.Empty(bundle.MenuItems);
            Assert.Null(bundle.ClientConfigApiEndpoint);
            Assert.Equal(36, bundle.EPGHours);
            Assert.Equal(new[] { 10, 15, 20, 30, 45, 60, 90, 120 }, bundle.TimerPeriods);
        }
    }
}
