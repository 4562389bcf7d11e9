/*
 * A message with no fields of its own; the offline screen publishes it for selection index 3.
 */
using Phoenix.Core;

namespace Zenvimex.Play.Core
{
    public class CloseMessage : PhoenixMessage
    {
        public CloseMessage(object sender, object context = null, string tag = null) : base(sender, context, tag) { }
    }
}
