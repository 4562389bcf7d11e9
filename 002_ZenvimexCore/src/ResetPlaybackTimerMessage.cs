/*
 * A Phoenix message carrying nothing beyond the base sender, context and optional tag.
 */
using Phoenix.Core;

namespace Zenvimex.Core
{
    public class ResetPlaybackTimerMessage : PhoenixMessage
    {
        #region Constructor.

        public ResetPlaybackTimerMessage(object sender, object context, string tag = null) : base(sender, context, tag)
        {}
        #endregion
    }
}
