/*
 * Checks that the current authentication session holds every entitlement tier a caller requires,
 * and reports the result as a flow receipt. A caller sets the required tier numbers through
 * RequireEntitlementsTiers and then calls ExecuteAsync. The session's tier names are parsed into
 * EntitlementTier values and turned into integers, and each required number must appear among
 * them. When nothing is required, or the session has no tier list, the check passes.
 */
using System;
using Phoenix.Core;
using Zenvimex.API.Authentication;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zenvimex.Core
{
    /// <summary>
    /// @class EntitlementTierFlowWorker
    /// </summary>
    public class EntitlementTierFlowWorker : BaseFlowWorker, IEntitlementTierFlowWorker
    {
        public const string VERIFY_ENTITLEMENT_TIER_FLOW_NAME = "VERIFY_ENTITLEMENT_TIER_FLOW";
        private IZenvimexAuthenticationSession _authSession;

        public EntitlementTierFlowWorker(IZenvimexAuthenticationSession authSession)
        {
            _authSession = authSession;
            // Starting with an empty list means a worker whose requirements were never set passes
            // the check.
            _entitlementTiersRequired = new List<int>();
        }

        List<int> _entitlementTiersRequired;

        public IEntitlementTierFlowWorker RequireEntitlementsTiers(params int[] requiredTiers)
        {
            // A null array keeps the earlier list, and any other call replaces it rather than
            // appending: RequireEntitlementsTiers(a, b) followed by RequireEntitlementsTiers(c)
            // requires only c, and a call with no arguments clears all requirements.
            if (requiredTiers != null)
            {
                _entitlementTiersRequired = requiredTiers.ToList();
            }
            return this;
        }

        public override async Task<IFlowReceipt> ExecuteAsync()
        {
            return await VerifyEntitlementTiersIfRequired();
        }

        protected async Task<IFlowReceipt> VerifyEntitlementTiersIfRequired()
        {
            FlowReceipt receipt = new FlowReceipt(VERIFY_ENTITLEMENT_TIER_FLOW_NAME, true);

            if (_entitlementTiersRequired != null && _entitlementTiersRequired.Count > 0 && _authSession.EntitlementTiers != null)
            {
                List<int> authedEntitlementTiers = new List<int>();

                EntitlementTier result;

                foreach (string authedEntTier in _authSession.EntitlementTiers)
                {
                    // Tier names that do not parse as an EntitlementTier are skipped, so they can
                    // never satisfy a requirement.
                    if (Enum.TryParse<EntitlementTier>(authedEntTier, out result))
                    {
                        authedEntitlementTiers.Add(Convert.ToInt32(result));
                    }
                }

                receipt.Success = await VerifyEntitlementTiers(_entitlementTiersRequired, authedEntitlementTiers);
            }
            else
            {
                receipt.Success = true;
            }

            return receipt;
        }

        protected async Task<bool> VerifyEntitlementTiers(List<int> requiredEntitlementTiers, List<int> availableEntitlementTiers)
        {
            bool isValid = true;

            // An all-of check that stops at the first missing tier: required [x, y] against
            // available [x] gives false, while an empty required list gives true.
            foreach (int reqEntTier in requiredEntitlementTiers)
            {
                if (!availableEntitlementTiers.Contains(reqEntTier))
                {
                    isValid = false;
                    break;
                }
            }

            return await Task.FromResult<bool>(isValid);
        }
    }
}
