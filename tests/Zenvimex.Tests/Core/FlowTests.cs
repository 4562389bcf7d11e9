/*
 * Checks three things about flows: the flow factory refuses unknown flow ids, every resolve hands
 * out a new worker, and a receipt appended to another is only stored in its Receipts list. Each
 * factory test first starts the app through FlowApp so that IFlowFactory can be resolved from Mvx.
 */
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
        [Theory]
        [InlineData("promptflow")]
        [InlineData(null)]
        public void AnUnknownFlowIdIsRefused(string flowId)
        {
            FlowApp.Start();
            // A null id and an unregistered id both throw InvalidOperationException instead of
            // returning a worker.
            Assert.Throws<InvalidOperationException>(() => Mvx.Resolve<IFlowFactory>().ResolveFlowWorker(flowId));
        }

        [Fact]
        public async Task EveryResolveBuildsAFreshWorkerSoNoSettingCarriesOver()
        {
            FlowApp.Start();
            FlowApp.SignIn();
            var factory = Mvx.Resolve<IFlowFactory>();

            // Only the first worker gets the CHROMECAST tier requirement. The first run failing
            // while the second succeeds shows that the requirement did not carry over to the
            // worker resolved afterward.
            var first = factory.ResolveFlowWorker<IEntitlementTierFlowWorker>().RequireEntitlementsTiers((int)EntitlementTier.CHROMECAST);
            var second = factory.ResolveFlowWorker<IEntitlementTierFlowWorker>();

            Assert.NotSame(first, second);
            // String-id resolution builds a new worker on each call too, not only the generic
            // overload.
            Assert.NotSame(factory.ResolveFlowWorker("PINFLOW"), factory.ResolveFlowWorker("PINFLOW"));
            Assert.False((await first.ExecuteAsync()).Success);
            Assert.True((await second.ExecuteAsync()).Success);
        }
    }

    public class FlowReceiptTests
    {
        [Fact]
        public void AnAppendedReceiptIsOnlyRecordedAndLeavesTheOutcomeAsTheFlowSetIt()
        {
            var receipt = new FlowReceipt("MEDIAFLOW");
            var failed = new FlowReceipt("VERIFY_PIN_FLOW", false) { ErrorCode = "PinLocked", AllowRetry = false };

            // The failed child and a null are appended. Assert.Single below expects the null to be
            // dropped, and the parent's Success, AllowRetry and ErrorCode to stay as the parent
            // was built.
            receipt.AppendReceipt(failed);
            receipt.AppendReceipt(null);

            Assert.True(receipt.Success);
            Assert.True(receipt.AllowRetry);
            Assert.Null(receipt.ErrorCode);
            Assert.Same(failed, Assert.Single(receipt.Receipts));
        }
    }
}
