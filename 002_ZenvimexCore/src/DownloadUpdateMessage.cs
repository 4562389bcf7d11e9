/*
 * A Phoenix message carrying one download item, so subscribers learn which download changed; the
 * item is set only at construction.
 */
using Phoenix.Core;
using Zenvimex.Core.Interfaces;

namespace Zenvimex.Core
{
    public class DownloadUpdateMessage : PhoenixMessage
    {
        public IDownloadItem Item
        {
            get;
            private set;
        }

        public DownloadUpdateMessage(object sender, IDownloadItem item, object context = null, string tag = null) : base(sender, context, tag)
        {
            Item = item;
        }
    }
}
