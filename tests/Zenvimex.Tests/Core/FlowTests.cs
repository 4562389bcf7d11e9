using System;
using System.Threading.Tasks;
using MvvmCross.Platform;
using Phoenix.Core;
using Xunit;
using Zenvimex.Core;
using Zenvimex.Tests.Support;

namespace Zenvimex.Tests.Core
{
    public class FlowFactoryTests
    {
        [Fact]
        public async Task TheAppsFactoryBuildsTheWorkerOfAFlowInterfaceWhichRunsToItsReceipt()
        {
            var headend = new TestHeadend();
            headend.Answers["renewLogin/296"] = TestHeadend.SignIn(tiers: "DOWNLOAD");
            FlowApp.Start(headend);
            FlowApp.SignIn();
            var factory = Mvx.Resolve<IFlowFactory>();
            Assert.Same(factory, Mvx.Resolve<IFlowFactory>());

            var worker = factory.ResolveFlowWorker<IEntitlementTierFlowWorker>();
            var receipt = await worker.RequireEntitlementsTiers((int)EntitlementTier.DOWNLOAD).ExecuteAsync();

            Assert.IsType<EntitlementTierFlowWorker>(worker);
            Assert.True(receipt.Success);
        }

        [Theory]
        [InlineData("PROMPTFLOW", typeof(PromptFlowWorker))]
        [InlineData("PINFLOW", typeof(PinFlowWorker))]
        [InlineData("nativeapp_flow", typeof(NativeAppFlowWorker))]
        [InlineData("ENTITLEMENTFLOW", typeof(NoRestrictionsEntitlementFlowWorker))]
        public void AFlowIdResolvesToTheWorkerTheAppRegisteredUnderIt(string flowId, Type workerType)
        {
            FlowApp.Start();
            Assert.IsType(workerType, Mvx.Resolve<IFlowFactory>().ResolveFlowWorker(flowId));
        }

        [Theory]
        [InlineData("NOSUCHFLOW")]
        [InlineData("promptflow")]
        [InlineData("NATIVEAPP_FLOW")]
        [InlineData("")]
        [InlineData(null)]
        public void AnUnknownFlowIdIsRefused(string flowId)
        {
            FlowApp.Start();
            Assert.Throws<InvalidOperationException>(() => Mvx.Resolve<IFlowFactory>().ResolveFlowWorker(flowId));
        }

        [Fact]
        public async Task EveryResolveBuildsAFreshWorkerSoNoSettingCarriesOver()
        {
            FlowApp.Start();
            FlowApp.SignIn();
            var factory = Mvx.Resolve<IFlowFactory>();

            var first = factory.ResolveFlowWorker<IEntitlementTierFlowWorker>().RequireEntitlementsTiers((int)EntitlementTier.CHROMECAST);
            var second = factory.ResolveFlowWorker<IEntitlementTierFlowWorker>();

            Assert.NotSame(first, second);
            Assert.NotSame(factory.ResolveFlowWorker("PINFLOW"), factory.ResolveFlowWorker("PINFLOW"));
            Assert.False((await first.ExecuteAsync()).Success);
            Assert.True((await second.ExecuteAsync()).Success);
        }

        [Fact]
        public void AFlowInterfaceTheFactoryDoesNotServeComesFromTheContainerOrIsRefused()
        {
            FlowApp.Start();
            var factory = Mvx.Resolve<IFlowFactory>();

            Assert.Same(Mvx.Resolve<IApplicationErrorFlowWorker>(), factory.ResolveFlowWorker<IApplicationErrorFlowWorker>());
            Assert.Throws<InvalidOperationException>(() => factory.ResolveFlowWorker<ITourFlowWorker>());
        }

        [Fact]
        public void AnAppsOwnRegistrationReplacesTheCoreOnesUnderTheSameIdAndInterface()
        {
            FlowApp.Start();
            new RestrictingApp().RegisterFlows();
            var factory = Mvx.Resolve<IFlowFactory>();

            Assert.IsType<EntitlementFlowWorker>(factory.ResolveFlowWorker<IEntitlementFlowWorker>());
            Assert.IsType<EntitlementFlowWorker>(factory.ResolveFlowWorker("ENTITLEMENTFLOW"));
            Assert.IsType<PinFlowWorker>(factory.ResolveFlowWorker<IPinFlowWorker>());
        }

        /// <summary>An app that applies the restriction step the core app leaves out.</summary>
        class RestrictingApp : ZenvimexCoreApp
        {
            public void RegisterFlows()
            {
                InitializeFlows();
            }

            protected override void FillFlowFactory(IFlowFactory flowFactory)
            {
                base.FillFlowFactory(flowFactory);
                flowFactory.RegisterFlowWorker<IEntitlementFlowWorker, EntitlementFlowWorker>("ENTITLEMENTFLOW");
            }
        }
    }

    public class FlowReceiptTests
    {
        [Fact]
        public void AnAppendedReceiptIsOnlyRecordedAndLeavesTheOutcomeAsTheFlowSetIt()
        {
            var receipt = new FlowReceipt("MEDIAFLOW");
            var failed = new FlowReceipt("VERIFY_PIN_FLOW", false) { ErrorCode = "PinLocked", AllowRetry = false };

            receipt.AppendReceipt(failed);
            receipt.AppendReceipt(null);

            Assert.True(receipt.Success);
            Assert.True(receipt.AllowRetry);
            Assert.Null(receipt.ErrorCode);
            Assert.Same(failed, Assert.Single(receipt.Receipts));
        }
    }
}
