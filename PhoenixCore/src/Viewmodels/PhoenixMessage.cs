using MvvmCross.Plugins.Messenger;

namespace Phoenix.Core
{
    /// <summary>
    /// Base of the platform's messenger messages: the sender plus an optional context object and
    /// tag that subscribers can filter on.
    /// </summary>
    public partial class PhoenixMessage : MvxMessage
    {
        public PhoenixMessage(object sender, object context = null, string tag = null)
            : base(sender)
        {
            Context = context;
            Tag = tag;
        }

        public object Context { get; private set; }

        public string Tag { get; private set; }
    }
}
