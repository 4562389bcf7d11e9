/*
 * Tests the entitlement flow worker, which records one step per check in the order listed in the
 * first test and stops at the first failure. Each test starts the app against a TestHeadend,
 * optionally signs in, and builds a worker for an asset. It then reads the worker's ResultCode and
 * the step identifiers in the receipt. A dry UI run shows no screens, so a needed PIN ends the
 * flow with PinRequired. A real run opens the PIN screen, which the test drives while the flow
 * waits on another thread.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Platform;
using Phoenix.Core;
using Xunit;
using Zenvimex.API.Authentication;
using Zenvimex.Core;
using Zenvimex.Tests.Support;

namespace Zenvimex.Tests.Core
{
    public class EntitlementTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so every test gets its own headend and
        /// its answers do not leak into other tests.
        /// </summary>
        readonly TestHeadend _headend = new TestHeadend();

        /// <summary>Signed in with the account data given (see TestHeadend.SignIn).</summary>
        IZenvimexAuthenticationSession SignedIn(string entitlements = "SPT", string tiers = "", string level = "M", bool pinSet = true)
        {
            // The renewLogin answer is set before the app starts and signs in, so the session
            // carries these entitlements, tiers, level and PIN state.
            _headend.Answers["renewLogin/296"] = TestHeadend.SignIn(entitlements, tiers, level, pinSet);
            FlowApp.Start(_headend);
            return FlowApp.SignIn();
        }

        static AssetBase Asset(string channelCode = "SPT", ClassificationCategory rating = ClassificationCategory.M, AssetFreeState free = AssetFreeState.NONE)
        {
            return new AssetBase { Id = "asset-1", ChannelCode = channelCode, Rating = rating, FreeAssetState = free };
        }

        static IEntitlementFlowWorker Worker(AssetBase asset, Type workerType = null)
        {
            // Without a type, the flow factory supplies the usual worker. A given type is
            // constructed directly, so tests can compare worker variants.
            var worker = workerType == null
                ? Mvx.Resolve<IFlowFactory>().ResolveFlowWorker<IEntitlementFlowWorker>()
                : (IEntitlementFlowWorker)Mvx.IocConstruct(workerType);
            worker.WithAsset(asset);
            return worker;
        }

        static string[] Steps(IFlowReceipt receipt)
        {
            // Only the identifiers of the steps that ran are kept, in run order.
            return receipt.Receipts.Select(x => x.Identifier).ToArray();
        }

        [Fact]
        public async Task AnEntitledViewerWithinTheirLevelMayWatchWithoutAPin()
        {
            SignedIn();
            var worker = Worker(Asset());

            var receipt = await worker.ExecuteAsync();

            Assert.True(receipt.Success);
            Assert.Equal(EntitlementResultCode.Success, worker.ResultCode);
            Assert.False(worker.WasPinAuthorisationRequired);
            // All five checks run, and with level M and an M-rated asset no PIN is needed.
            Assert.Equal(new[] { "VERIFY_ASSET_AUTH_FLOW", "VERIFY_RESTRICTION_FLOW", "VERIFY_ENTITLEMENT_TIER_FLOW", "VERIFY_CHANNEL_ENTITLEMENT_FLOW", "VERIFY_PIN_FLOW" }, Steps(receipt));
        }

        /// <summary>Each check fails with its own code, and the checks after it do not run.</summary>
        [Theory]
        [InlineData("SPT", "XYZ", ClassificationCategory.R18_PLUS, EntitlementResultCode.EntitlementFailure, "")]
        [InlineData("", "SPT", ClassificationCategory.R18_PLUS, EntitlementResultCode.RequiredEntitlementTiersNotFound, "VERIFY_ENTITLEMENT_TIER_FLOW")]
        [InlineData("DOWNLOAD", "SPT", ClassificationCategory.R18_PLUS, EntitlementResultCode.EntitlementFailure, "VERIFY_CHANNEL_ENTITLEMENT_FLOW")]
        [InlineData("DOWNLOAD", "FTA", ClassificationCategory.R18_PLUS, EntitlementResultCode.PinRequired, "VERIFY_PIN_FLOW")]
        public async Task TheFirstFailingCheckGivesItsCodeAndStopsTheLaterOnes(string tiers, string channel, ClassificationCategory rating, EntitlementResultCode code, string lastStep)
        {
            // Every row has account entitlements FTA and requires the DOWNLOAD tier. Channel XYZ
            // fails with no step recorded, and no tiers fail at the tier step. DOWNLOAD with
            // channel SPT fails at the channel step, since the account holds only FTA. The FTA
            // channel passes, but an R18+ title above level M stops at the PIN.
            SignedIn(entitlements: "FTA", tiers: tiers);
            var worker = Worker(Asset(channel, rating)).RequireEntitlementsTiers((int)EntitlementTier.DOWNLOAD);
            // A dry run opens no PIN screen, so a needed PIN ends the flow instead of waiting for
            // input.
            worker.DryUIRun();

            var receipt = await worker.ExecuteAsync();

            Assert.False(receipt.Success);
            Assert.Equal(code, worker.ResultCode);
            Assert.Equal(lastStep, Steps(receipt).LastOrDefault() ?? "");
        }

        [Theory]
        [InlineData("FTA", AssetFreeState.NONE)]
        [InlineData("SPT", AssetFreeState.LOGIN)]
        public async Task AFreeChannelOrAFreeAssetNeedsNoEntitlement(string channel, AssetFreeState free)
        {
            SignedIn(entitlements: "", tiers: "");
            // With no entitlements or tiers, the FTA channel passes, and so does an asset whose
            // free state is LOGIN.
            Assert.True((await Worker(Asset(channel, free: free)).ExecuteAsync()).Success);
        }

        [Fact]
        public async Task ASignedOutViewerWhoseSignInIsDeferredIsNotAskedAndEndsOnTheLastFailedCheck()
        {
            FlowApp.Start(_headend);
            // No one signs in. With sign-in deferred, neither the restriction step nor the PIN
            // step appears, and the channel entitlement check gives the failing code.
            var worker = Worker(Asset()).ShouldFailAndDeferAuthIfAuthRequired(true);

            var receipt = await worker.ExecuteAsync();

            Assert.False(receipt.Success);
            Assert.Equal(EntitlementResultCode.EntitlementFailure, worker.ResultCode);
            Assert.Equal(new[] { "VERIFY_ASSET_AUTH_FLOW", "VERIFY_ENTITLEMENT_TIER_FLOW", "VERIFY_CHANNEL_ENTITLEMENT_FLOW" }, Steps(receipt));
        }

        [Theory]
        [InlineData(ClassificationCategory.R18_PLUS, true)]
        [InlineData(ClassificationCategory.MA15_PLUS, false)]
        public async Task AboveTheParentalLevelOrWithoutAPinYetTheDryRunStopsAtThePin(ClassificationCategory rating, bool pinSet)
        {
            // An R18+ title is above level M even with a PIN set, and an MA15+ title with no PIN
            // set up yet also needs one. Both rows stop at the PIN.
            SignedIn(pinSet: pinSet);
            var worker = Worker(Asset(rating: rating));
            worker.DryUIRun();

            Assert.False((await worker.ExecuteAsync()).Success);
            Assert.Equal(EntitlementResultCode.PinRequired, worker.ResultCode);
            Assert.True(worker.WasPinAuthorisationRequired);
        }

        [Theory]
        [InlineData(typeof(EntitlementFlowWorker), EntitlementResultCode.PinRequired)]
        [InlineData(typeof(NoRestrictionsEntitlementFlowWorker), EntitlementResultCode.Success)]
        public async Task ARestrictedChannelForcesThePinUnlessTheAppAppliesNoRestrictions(Type workerType, EntitlementResultCode code)
        {
            var session = SignedIn();
            // Restricting SPT makes an M title within the viewer's level need a PIN under the
            // usual worker, while the no-restrictions worker succeeds.
            session.SetChannelRestrictionEnabled(true);
            session.ToggleChannelRestriction(new Channel { Code = "SPT" }, true);
            var worker = Worker(Asset(), workerType);
            worker.DryUIRun();

            await worker.ExecuteAsync();

            Assert.Equal(code, worker.ResultCode);
        }

        [Fact]
        public async Task APinChallengeRunsThePinFlowAndTheRightPinLetsTheViewerWatch()
        {
            SignedIn();
            _headend.Answers["parentalControl.class.api.php/verify/296"] = "<Parental><Status>Success</Status></Parental>";
            // The headend accepts the PIN check. The next PIN screen is requested before the flow
            // starts so it is not missed, and the flow runs on another thread so the test can type
            // into the screen.
            var shown = PinScreen.NextShown();
            var worker = Worker(Asset(rating: ClassificationCategory.R18_PLUS));
            var receipt = Task.Run(() => worker.ExecuteAsync());

            (await (await shown).Shows(ZenvimexAppCopy.PARENTAL_ENTER_PIN_HEADER)).Type("1234");

            Assert.True((await receipt).Success);
            Assert.True(worker.WasPinAuthorisationRequired);
            Assert.Equal(EntitlementResultCode.Success, worker.ResultCode);
        }

        [Fact]
        public async Task WithoutAPinAnMA15TitleFirstSetsUpAPinAndRaisesTheLevelThenPlays()
        {
            var session = SignedIn(pinSet: false);
            _headend.Answers["parentalControl.class.api.php/set/296"] = TestHeadend.PinSetAnswer;
            var shown = PinScreen.NextShown();
            var worker = Worker(Asset(rating: ClassificationCategory.MA15_PLUS));
            var receipt = Task.Run(() => worker.ExecuteAsync());
            // A PIN is created and then confirmed with the same digits. Reset after the success
            // screen lets the flow go on.
            var pin = await shown;

            (await pin.Shows(ZenvimexAppCopy.PARENTAL_CREATE_PIN_HEADER)).Type("2468");
            (await pin.Shows(ZenvimexAppCopy.PARENTAL_RE_ENTER_PIN_HEADER)).Type("2468");
            await pin.Shows(ZenvimexAppCopy.PARENTAL_SUCCESS_SET_PIN);
            pin.ViewModel.ResetCommand.Execute();

            // The session now has a PIN and level MA15+, and the flow records no PIN
            // authorisation.
            Assert.True((await receipt).Success);
            Assert.True(session.IsParentalControlSet);
            Assert.Equal(ClassificationCategory.MA15_PLUS, session.ParentalLevel);
            Assert.False(worker.WasPinAuthorisationRequired);
        }
    }
}
