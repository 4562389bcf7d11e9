/*
 * Content-discovery endpoint whose plain and secure server base lookups both pass straight through
 * to BaseEndPoint unchanged.
 */
using Phoenix.Core;

namespace Zenvimex.Core
{
	public class ZenvimexContentDiscoveryEndpoint : BaseEndPoint, IContentDiscoveryEndpoint
	{
		public override string ServerBase(string customPath = "")
		{
			return base.ServerBase(customPath);
		}
		public override string SecureServerBase(string customPath = "")
		{
			return base.SecureServerBase(customPath);
		}

	}
}
