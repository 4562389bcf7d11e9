/*
 * A message carrying whether a channel scan changed and the old channel ids; both values are set
 * only at construction.
 */
using Phoenix.Core;

namespace Zenvimex.Core
{
	public class ScanChannelChangeMessage : PhoenixMessage
	{
		public bool HasChanged { get; private set; }
		public string[] OldChannelIds { get; private set; }

		public ScanChannelChangeMessage(object sender, 
			bool hasChanged,
			string[] oldChannelIds,
			object context = null,
			string tag = null)
			: base(sender, context, tag)
		{
			HasChanged = hasChanged;
			OldChannelIds = oldChannelIds;
		}
	}
}
