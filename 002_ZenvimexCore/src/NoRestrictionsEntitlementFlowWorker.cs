/*
 * An entitlement flow worker whose restriction check passes at once, with no API or session call.
 */
using System;
using System.Threading.Tasks;
using Zenvimex.API;
using Zenvimex.API.Authentication;
using MvvmCross.Plugins.Messenger;
using Phoenix.Core;
using OBSAFEN.Core;

namespace Zenvimex.Core
{
    public class NoRestrictionsEntitlementFlowWorker : EntitlementFlowWorker
	{
        #region Constructor
        public NoRestrictionsEntitlementFlowWorker(IZenvimexAPIService apiService, IZenvimexAuthenticationSession authSession, IFlowFactory flowFactory) : base (apiService, authSession, flowFactory)
		{
		}

        #endregion

        /// <summary>
        /// Always reports the restriction step as passed.
        /// </summary>
        protected override async Task<IFlowReceipt> VerifyRestrictionsAsync() => 
            await Task.FromResult<FlowReceipt>(new FlowReceipt(VERIFY_RESTRICTION_FLOW_NAME, true));
    }
}
