/*
 * A messenger message that carries one ContinueWatchingCompletionRecord. Sender, context and tag
 * go to PhoenixMessage, and the record is set in the constructor with no public setter.
 */
using Phoenix.Core;

namespace Zenvimex.Core
{
	public class ContinueWatchingCompletionUpdateMessage : PhoenixMessage
	{
		public ContinueWatchingCompletionRecord Record { get; private set; }

		public ContinueWatchingCompletionUpdateMessage (object sender, ContinueWatchingCompletionRecord record, object context = null, string tag = null)
			: base (sender, context, tag)
		{
			Record = record;
		}
	}
}
