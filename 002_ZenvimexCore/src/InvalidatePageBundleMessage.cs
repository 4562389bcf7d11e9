/*
 * Message telling page bundles to invalidate; ChangeOccured starts false, and senders set it when
 * something changed.
 */
using Phoenix.Core;

namespace Zenvimex.Core
{    
	public class InvalidatePageBundleMessage : PhoenixMessage
	{
		public bool ChangeOccured;
		public InvalidatePageBundleMessage(object sender, object context = null, string tag = null) : 
			base(sender, context, tag)
		{
			ChangeOccured = false;
		}
	}
}
