// stubs/AndroidHost: the app's work under way that a wait must see, from the runtime's own events:
// HTTP requests to the server, and the Task.Delay timers not yet due (on any thread: a flow on a
// worker thread pauses too), of the app that runs now.
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Linq;
using System.Threading;

namespace AndroidHost
{
    /// <summary>
    /// Listens to the runtime's HTTP events (requests started and stopped) and task events (the
    /// begin and end of each Task.Delay) in this process.
    /// </summary>
    sealed class PendingWork : EventListener
    {
        /// <summary>The runtime's task events of asynchronous operations (TplEventSource's AsyncCausalityOperation).</summary>
        const EventKeywords AsyncOperations = (EventKeywords)0x8;

        readonly Dictionary<int, long> _delays = new Dictionary<int, long>();
        int _requests;

        public int Requests => Volatile.Read(ref _requests);

        /// <summary>
        /// The Task.Delays that have not ended, begun within the last
        /// milliseconds given and no later than the tick count given (Environment.TickCount64).
        /// </summary>
        public int Delays(long withinMs, long begunBy)
        {
            var since = Environment.TickCount64 - withinMs;
            lock (_delays)
            {
                foreach (var old in _delays.Where(d => d.Value < since).Select(d => d.Key).ToList())
                {
                    _delays.Remove(old);
                }

                return _delays.Count(d => d.Value <= begunBy);
            }
        }

        /// <summary>
        /// Forgets the work under way: at an app's start, what is still going on is an ended app's.
        /// </summary>
        public void Forget()
        {
            Interlocked.Exchange(ref _requests, 0);
            lock (_delays)
            {
                _delays.Clear();
            }
        }

        protected override void OnEventSourceCreated(EventSource source)
        {
            if (source.Name == "System.Net.Http")
            {
                EnableEvents(source, EventLevel.Informational);
            }
            else if (source.Name == "System.Threading.Tasks.TplEventSource")
            {
                EnableEvents(source, EventLevel.Informational, AsyncOperations);
            }
        }

        protected override void OnEventWritten(EventWrittenEventArgs e)
        {
            // An ended app's requests and delays (its tasks still going on) are not the running app's work.
            var caller = Android.App.ActivityThread.Caller;
            if (caller != null && caller != Android.App.ActivityThread.Current)
            {
                return;
            }

            switch (e.EventName)
            {
                case "RequestStart":
                    Interlocked.Increment(ref _requests);
                    break;
                case "RequestStop":
                    if (Interlocked.Decrement(ref _requests) < 0)
                    {
                        Interlocked.Exchange(ref _requests, 0);
                    }

                    break;
                case "TraceOperationBegin" when (e.Payload[1] as string) == "Task.Delay":
                    lock (_delays)
                    {
                        _delays[(int)e.Payload[0]] = Environment.TickCount64;
                    }

                    break;
                case "TraceOperationEnd":
                    lock (_delays)
                    {
                        _delays.Remove((int)e.Payload[0]);
                    }

                    break;
            }
        }
    }
}
