using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace Phoenix.Core
{
    /// <summary>
    /// Holds the analytics event signatures and reports each processed event through the
    /// signatures that match it.
    ///
    /// Signatures come from the setup bundle's logging section. In XML each
    /// &lt;event id="..."&gt; holds &lt;param name="..." value="..."/&gt; children; in JSON each
    /// entry of "events" has an "id" and a "parameters" object, and "commonParameters" are added
    /// to every event (an event's own parameter of the same name wins). Values are templates, see
    /// <see cref="SwitchEventSignature"/>.
    /// </summary>
    public partial class EventSignatureFactory
    {
        /// <summary>
        /// The inclusion filter that reports every event.
        /// </summary>
        public const string AllEvents = "allevents";

        /// <summary>
        /// The events the logging service raises by itself when the app is installed, upgraded
        /// or used on a new day or month; they are reported with the common fields.
        /// </summary>
        private static readonly string[] DefaultEventIds = { "Install", "Upgrade", "DayUsed", "MonthUsed" };

        private readonly object _lock = new object();
        private readonly List<SwitchEventSignature> _signatures = new List<SwitchEventSignature>();
        private HashSet<string> _includedEvents;
        private string _sessionId;

        public IList<SwitchEventSignature> Signatures
        {
            get
            {
                lock (_lock)
                {
                    return _signatures.ToList();
                }
            }
        }

        /// <summary>
        /// Replaces all signatures with the default ones.
        /// </summary>
        public void CreateDefaultSignatures()
        {
            lock (_lock)
            {
                _signatures.Clear();
                foreach (var eventId in DefaultEventIds)
                {
                    _signatures.Add(new SwitchEventSignature(eventId, new Dictionary<string, string>
                    {
                        { "siteID", "{siteID}" },
                        { "time", "{utcNow}" }
                    }, true));
                }
            }
        }

        public SwitchEventSignature AddSwitchSignature(XElement eventElement, bool enabled)
        {
            var eventId = eventElement.AttributeNullSafe("id").ValueOrDefault(eventElement.AttributeNullSafe("name").ValueOrDefault(string.Empty));
            var parameters = new Dictionary<string, string>();
            foreach (var param in eventElement.Elements("param"))
            {
                var name = param.AttributeNullSafe("name").ValueOrDefault(string.Empty);
                if (name.Length > 0)
                {
                    parameters[name] = param.AttributeNullSafe("value").ValueOrDefault(param.Value);
                }
            }
            return Add(new SwitchEventSignature(eventId, parameters, enabled));
        }

        public SwitchEventSignature AddSwitchSignature(JToken eventElement, JToken commonParameters, bool enabled)
        {
            var parameters = new Dictionary<string, string>();
            AddParameters(parameters, commonParameters);
            AddParameters(parameters, eventElement.GetNodeAtPath("parameters"));

            var eventId = eventElement.GetNodeAtPath("id").ValueOrDefault(eventElement.GetNodeAtPath("name").ValueOrDefault(string.Empty));
            return Add(new SwitchEventSignature(eventId, parameters, enabled));
        }

        /// <summary>
        /// Chooses the events that are reported: <see cref="AllEvents"/> reports every event,
        /// otherwise only the comma-separated event ids listed.
        /// </summary>
        public void SetInclusionFilter(string filter)
        {
            lock (_lock)
            {
                if (string.IsNullOrWhiteSpace(filter) || string.Equals(filter.Trim(), AllEvents, StringComparison.OrdinalIgnoreCase))
                {
                    _includedEvents = null;
                }
                else
                {
                    _includedEvents = new HashSet<string>(
                        filter.Split(',').Select(x => x.Trim()).Where(x => x.Length > 0),
                        StringComparer.OrdinalIgnoreCase);
                }

                foreach (var signature in _signatures)
                {
                    signature.Enabled = _includedEvents == null || _includedEvents.Contains(signature.EventId);
                }
            }
        }

        /// <summary>
        /// Reports an event through every enabled signature that matches it, in the background.
        /// <paramref name="signalStart"/> opens a playback session and <paramref name="signalEnd"/>
        /// closes it; events in between carry its id as "sessionId".
        /// </summary>
        public void ProcessEvent(string eventType, Dictionary<string, object> data, bool signalStart, bool signalEnd)
        {
            List<SwitchEventSignature> matching;
            var eventData = new Dictionary<string, object>(data ?? new Dictionary<string, object>());
            lock (_lock)
            {
                if (signalStart)
                {
                    _sessionId = Guid.NewGuid().ToString("N");
                }
                if (_sessionId != null && !eventData.ContainsKey("sessionId"))
                {
                    eventData["sessionId"] = _sessionId;
                }
                if (signalEnd)
                {
                    _sessionId = null;
                }

                matching = _signatures.Where(x => x.Enabled && x.Matches(eventType)).ToList();
            }

            foreach (var signature in matching)
            {
                Task.Run(() => signature.SendAsync(eventData));
            }
        }

        private SwitchEventSignature Add(SwitchEventSignature signature)
        {
            lock (_lock)
            {
                if (_includedEvents != null && !_includedEvents.Contains(signature.EventId))
                {
                    signature.Enabled = false;
                }
                _signatures.RemoveAll(x => x.Matches(signature.EventId));
                _signatures.Add(signature);
            }
            return signature;
        }

        private static void AddParameters(Dictionary<string, string> target, JToken parameters)
        {
            var obj = parameters as JObject;
            if (obj == null)
            {
                return;
            }
            foreach (var property in obj.Properties())
            {
                target[property.Name] = property.Value.ValueOrDefault(string.Empty);
            }
        }
    }
}
