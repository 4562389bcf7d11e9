// Stand-in for Microsoft.AppCenter: starts services and records what it was started with.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter
{
    /// <summary>
    /// Starts App Center services. Nothing is sent anywhere: the app secret and the started
    /// services are kept for inspection.
    /// </summary>
    public static class AppCenter
    {
        static readonly object _gate = new object();
        static readonly List<Type> _startedServices = new List<Type>();
        static string _appSecret;

        /// <summary>
        /// The app secret of the first Start, or null before it.
        /// </summary>
        public static string AppSecret
        {
            get
            {
                lock (_gate)
                {
                    return _appSecret;
                }
            }
        }

        /// <summary>
        /// The services started so far, each once, in the order they were started.
        /// </summary>
        public static IReadOnlyList<Type> StartedServices
        {
            get
            {
                lock (_gate)
                {
                    return _startedServices.ToArray();
                }
            }
        }

        /// <summary>
        /// Configures App Center with the app secret on the first call and starts the services
        /// that are not started yet. Later calls keep the first app secret.
        /// </summary>
        public static void Start(string appSecret, params Type[] services)
        {
            lock (_gate)
            {
                if (_appSecret == null)
                {
                    _appSecret = appSecret;
                }

                foreach (Type service in services ?? Array.Empty<Type>())
                {
                    if (service != null && !_startedServices.Contains(service))
                    {
                        _startedServices.Add(service);
                    }
                }
            }
        }
    }
}
