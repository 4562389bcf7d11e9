/*
 * An exit flow that never exits: it shows nothing, leaves Exit false and returns a successful
 * EXITFLOW receipt.
 */
using System;
using Phoenix.Core;
using System.Threading.Tasks;
using Zenvimex.Core;

namespace Zenvimex.Core
{
    public class PreventExitFlowWorker : BaseFlowWorker, IExitFlowWorker
    {
        public bool Exit { get; set; }

        public PreventExitFlowWorker()
        {
            Exit = false;
        }

        public override async Task<IFlowReceipt> ExecuteAsync()
        {
            return await Task.FromResult(new FlowReceipt("EXITFLOW", true));
        }
    }
}
