// Stand-in for Segment's Analytics: the shared client set up from a write key.
namespace Segment
{
    /// <summary>
    /// Holds the shared client.
    /// </summary>
    public static class Analytics
    {
        static readonly object _gate = new object();
        static Client _client;

        /// <summary>
        /// The shared client, or null until Initialize is called.
        /// </summary>
        public static Client Client
        {
            get
            {
                lock (_gate)
                {
                    return _client;
                }
            }
        }

        /// <summary>
        /// Replaces the shared client with one for the write key and config.
        /// </summary>
        public static void Initialize(string writeKey, Config config)
        {
            lock (_gate)
            {
                _client = new Client(writeKey, config);
            }
        }
    }
}
