/*
 * Tests AppCopySetter, which resolves screen copy by id from a zipped setup bundle served through
 * the API service, with built-in copy as the fallback. Setter() resets the core host and registers
 * everything again each time, so every test starts with no registered copy. The headend's answer
 * can be swapped through SetupBundleHost.Answer before a refresh. Registered ids are applied in a
 * batch by ApplyAsync or RefreshCopyAsync, while GetCopy reads a single id on demand.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Platform;
using Phoenix.Core;
using Zenvimex.Core;
using Zenvimex.Tests.Support;
using Xunit;

namespace Zenvimex.Tests.Core
{
    public class AppCopyTests
    {
        /// <summary>
        /// The app's copy setter over the app's API service, whose headend serves the zipped
        /// bundle (or nothing).
        /// </summary>
        static IAppCopySetter Setter(bool headendAnswers = true)
        {
            // Reset comes before any registration, so the behaviour and services set below are the
            // only ones in place. A null bundle makes the headend give no copy.
            CoreHost.Reset();
            SetupBundleHost.Register();
            Mvx.Resolve<IPhxBehaviours>().SetBoolBehaviourForKey("v1_setup_bundle", true);
            SetupBundleHost.RegisterApiService(headendAnswers ? SetupBundleHost.Zip(SetupBundleHost.BundleXml, SetupBundleHost.CopyXml) : null);
            Mvx.RegisterType<IAppCopySetter, AppCopySetter>();
            return Mvx.Resolve<IAppCopySetter>();
        }

        [Fact]
        public async Task AScreenGetsItsRegisteredCopyThenItsErrorTextsFromTheSetupBundle()
        {
            var setter = Setter();
            setter.RegisterErrorCopy(ZenvimexAppCopy.ERROR_TITLE("AS4024"));
            setter.RegisterCopy(ZenvimexAppCopy.COPY_OK);
            setter.RegisterCopy(ZenvimexAppCopy.SEARCH_RESULT_HEADER, "kids");

            List<IFormattedText> texts = null;
            await setter.ApplyAsync(x => texts = x);

            // Ids come back in registration order with screen copy ahead of error copy, even
            // though the error id was registered first. The SEARCHResult text has its one
            // parameter filled with kids.
            Assert.Equal(new[] { "OK", "SEARCHResult", "AS4024_title" }, texts.Select(x => x.Id));
            Assert.Equal(new[] { "OK", "Results for \"kids\"", "Signed out" }, texts.Select(x => x.StringValue));
        }

        [Theory]
        [InlineData("OK", "OK", false)]
        [InlineData("AS4024_title", "Signed out", false)]
        [InlineData("NoSuchCopy", "", true)]
        public void GetCopyOfAnUnregisteredIdReadsScreenCopyThenErrorTextsAndMarksAMissingId(string id, string text, bool idFailure)
        {
            // Screen copy is searched before error texts. An id that neither holds comes back with
            // empty text and IdFailure set, not as null.
            var copy = Setter().GetCopy(id);

            Assert.Equal(id, copy.Id);
            Assert.Equal(text, copy.StringValue);
            Assert.Equal(idFailure, copy.IdFailure);
        }

        [Fact]
        public async Task RegisteringAnIdAgainReplacesItsParametersAndGetCopyParametersDoNotStick()
        {
            var setter = Setter();
            setter.RegisterCopy(ZenvimexAppCopy.SEARCH_RESULT_HEADER, "news");
            setter.RegisterCopy(ZenvimexAppCopy.SEARCH_RESULT_HEADER, "kids");
            // The second registration replaced news with kids. A parameter passed to GetCopy
            // applies to that call only, so the next plain GetCopy still gives kids.
            await setter.RefreshCopyAsync();

            Assert.Equal("Results for \"sport\"", setter.GetCopy(ZenvimexAppCopy.SEARCH_RESULT_HEADER, "sport").StringValue);
            Assert.Equal("Results for \"kids\"", setter.GetCopy(ZenvimexAppCopy.SEARCH_RESULT_HEADER).StringValue);
        }

        [Theory]
        [InlineData("AS4024", "Signed out\nYour session has ended.")]
        [InlineData("XX999", "XX999\nSomething failed")]
        public async Task AnInlineErrorShowsItsCopyOrElseItsCodeAndTheCallersMessage(string errorCode, string shown)
        {
            Setter();

            // A known code shows its title and prompt copy joined by a newline. An unknown code
            // falls back to the code itself, a newline and the caller's message.
            var text = await IPromptErrorExtensions.BuildInlineErrorMessageWithTitle(errorCode, "Something failed");

            Assert.Equal(shown, text.ContentValue.Fragments[0].Text);
        }

        [Fact]
        public async Task WhileTheHeadendFailsTheBuiltInCopyIsServedAndTheNextRefreshTakesTheHeadendsCopy()
        {
            var setter = Setter(headendAnswers: false);

            // With no headend copy, built-in texts cover ids such as the offline title. OK has no
            // built-in text, so it reports IdFailure until a refresh loads the bundle.
            Assert.Equal("No internet connection", setter.GetCopy(ZenvimexAppCopy.COPY_OFFLINE_TITLE).StringValue);
            Assert.Equal("Exit Zenvimex Go?", setter.GetCopy("ConfirmExitDlgTitle").StringValue);
            Assert.True(setter.GetCopy(ZenvimexAppCopy.COPY_OK).IdFailure);

            SetupBundleHost.Answer = SetupBundleHost.Zip(SetupBundleHost.BundleXml, SetupBundleHost.CopyXml);
            await setter.RefreshCopyAsync();

            Assert.Equal("OK", setter.GetCopy(ZenvimexAppCopy.COPY_OK).StringValue);
        }

        [Fact]
        public void DerivedCopyIdsFollowTheKeysOfTheCopy()
        {
            // Each id is a screen prefix followed by the key written as capitalised words, so HIGH
            // becomes High and ZENVIMEX_GO becomes ZenvimexGo. An error code gets _title or
            // _prompt appended.
            Assert.Equal("SETTINGSVideoQualityCostHigh", ZenvimexAppCopy.SETTINGS_VIDEO_QUALITY_COST(VideoQuality.High.ToString().ToUpperInvariant()));
            Assert.Equal("LOGINProviderZenvimexGoTitle", ZenvimexAppCopy.LOGIN_PROVIDER_TITLE("ZENVIMEX_GO"));
            Assert.Equal("AppErrorOfflineTitle", ZenvimexAppCopy.ERROR_TITLE(ErrorCategoryConstants.APP_ERROR_OFFLINE));
            Assert.Equal("AS4024_prompt", ZenvimexAppCopy.ERROR_PROMPT("AS4024"));
        }

        [Theory]
        [InlineData("{0} attempts remaining", new object[] { 3 }, "3 attempts remaining")]
        [InlineData("{0} attempts remaining", new object[0], "{0} attempts remaining")]
        [InlineData("{0} of {1}", new object[] { 1 }, "{0} of {1}")]
        [InlineData("Press {OK}", new object[] { 1 }, "Press {OK}")]
        public void CopyParametersFillNumberedPlaceholdersAndLeaveOtherTextAsItIs(string raw, object[] copyParams, string shown)
        {
            // WithCopyParams returns new text and leaves the original untouched. Placeholders are
            // filled only when every numbered one has a value: {0} of {1} with one value stays as
            // written, {0} with no values stays as written, and the named {OK} is left alone.
            var text = new PhxFormattedText(raw);

            Assert.Equal(shown, text.WithCopyParams(copyParams).StringValue);
            Assert.Equal(raw, text.StringValue);
        }
    }
}
