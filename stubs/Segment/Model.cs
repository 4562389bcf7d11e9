// Stand-in for Segment's Analytics: the event model (properties, options, tracked events).
using System.Collections.Generic;

namespace Segment.Model
{
    /// <summary>
    /// The properties of an event, by name.
    /// </summary>
    public class Properties : Dictionary<string, object>
    {
    }

    /// <summary>
    /// The options of an event. The stand-in carries it along unchanged.
    /// </summary>
    public class Options
    {
    }

    /// <summary>
    /// One event as a client recorded it.
    /// </summary>
    public class Track
    {
        public Track(string userId, string eventName, Properties properties, Options options)
        {
            UserId = userId;
            EventName = eventName;
            Properties = properties;
            Options = options;
        }

        public string UserId { get; private set; }

        public string EventName { get; private set; }

        public Properties Properties { get; private set; }

        public Options Options { get; private set; }
    }
}
