/*
 * Specialises the entitlement flow worker so that its restriction-verification step succeeds at
 * once, without calling any service. The constructor only forwards its dependencies to the base
 * class.
 */
using Zenvimex.API.Authentication;
using Zenvimex.Core;
using Phoenix.Core;
using System;
using System.Threading.Tasks;

namespace Zenvimex.Go.Core
{
    public class GoEntitlementFlowWorker : EntitlementFlowWorker
    {
        public GoEntitlementFlowWorker(IZenvimexAPIService apiService, IZenvimexAuthenticationSession authSession,
            IFlowFactory flowFactory) : base(apiService, authSession, flowFactory)
        {
        }

        protected async override Task<IFlowReceipt> VerifyRestrictionsAsync()
        {
            // Task.FromResult is already complete, so the await returns this passing receipt
            // immediately.
            return await Task.FromResult(new FlowReceipt("VERIFY_RESTRICTION_FLOW", true));
        }
    }
}
