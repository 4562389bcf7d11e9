// Stand-in for Segment's Analytics: a client that records the events it is sent.
using System.Collections.Generic;
using Segment.Model;

namespace Segment
{
    /// <summary>
    /// A client for one write key. It sends nothing over the network: each tracked event is kept
    /// in SentEvents.
    /// </summary>
    public class Client
    {
        readonly object _gate = new object();
        readonly List<Track> _sentEvents = new List<Track>();

        public Client(string writeKey, Config config)
        {
            WriteKey = writeKey;
            Config = config ?? new Config();
        }

        public string WriteKey { get; private set; }

        public Config Config { get; private set; }

        /// <summary>
        /// The events tracked so far, oldest first.
        /// </summary>
        public IReadOnlyList<Track> SentEvents
        {
            get
            {
                lock (_gate)
                {
                    return _sentEvents.ToArray();
                }
            }
        }

        /// <summary>
        /// Records an event of the user.
        /// </summary>
        public void Track(string userId, string eventName, Properties properties, Options options)
        {
            lock (_gate)
            {
                _sentEvents.Add(new Track(userId, eventName, properties, options));
            }
        }
    }
}
