using System.Collections.Generic;
using MvvmCross.Plugins.Messenger;

namespace Phoenix.Core
{
    /// <summary>
    /// Published when the programme airing changes on one or more channels.
    /// </summary>
    public class EPGChangeMessage : MvxMessage
    {
        private readonly Dictionary<string, EPGChange> _changes = new Dictionary<string, EPGChange>();

        public EPGChangeMessage(object sender, IEnumerable<EPGChange> changes) : base(sender)
        {
            if (changes != null)
            {
                foreach (var change in changes)
                {
                    if (change != null && change.ChannelCode != null)
                    {
                        _changes[change.ChannelCode] = change;
                    }
                }
            }
        }

        public IEnumerable<EPGChange> Changes
        {
            get { return _changes.Values; }
        }

        /// <summary>
        /// The change for the channel, or null when the message does not concern it.
        /// </summary>
        public EPGChange ChangeForChannelCode(string channelCode)
        {
            EPGChange change;
            if (channelCode != null && _changes.TryGetValue(channelCode, out change))
            {
                return change;
            }

            return null;
        }
    }
}
