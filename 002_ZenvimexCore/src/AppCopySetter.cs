using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zenvimex;
using Zenvimex.Core;

namespace Phoenix.Core
{
    /// <summary>
    /// The copy setter. It reads the app copy of the setup bundle that the API service delivers
    /// (the bundle keeps one copy manager and refreshes it in place), so it lives beside that
    /// service rather than in Phoenix. Registrations and lookups may come from any thread; the
    /// apply callback runs on the thread that finishes the refresh.
    /// </summary>
    public partial class AppCopySetter : IAppCopySetter
    {
        private readonly IZenvimexAPIService _apiService;
        private readonly object _lock = new object();
        private readonly List<Registration> _registrations = new List<Registration>();
        private readonly Dictionary<Registration, IFormattedText> _texts = new Dictionary<Registration, IFormattedText>();
        private readonly List<Action<List<IFormattedText>>> _applies = new List<Action<List<IFormattedText>>>();
        private IAppCopyManager _copyManager;

        public AppCopySetter(IZenvimexAPIService apiService)
        {
            _apiService = apiService;
        }

        public void RegisterCopy(string id, params object[] copyParams)
        {
            Register(new Registration(id, false), copyParams);
        }

        public void RegisterErrorCopy(string id)
        {
            Register(new Registration(id, true), null);
        }

        /// <summary>
        /// Reads the copy again and hands it once more to each apply callback given so far, so a
        /// page that refreshes after a change (a device removed, a preference switched) shows
        /// the new text.
        /// </summary>
        public async Task RefreshCopyAsync()
        {
            await ReadCopyAsync().ConfigureAwait(false);
            List<Action<List<IFormattedText>>> applies;
            lock (_lock)
            {
                applies = _applies.ToList();
            }
            foreach (var apply in applies)
            {
                apply(Texts());
            }
        }

        private async Task ReadCopyAsync()
        {
            var copyManager = await FetchCopyManagerAsync().ConfigureAwait(false);

            lock (_lock)
            {
                _copyManager = copyManager;
                _texts.Clear();
                foreach (var registration in _registrations)
                {
                    _texts[registration] = Lookup(copyManager, registration);
                }
            }
        }

        public IFormattedText GetCopy(string id)
        {
            IAppCopyManager copyManager;
            lock (_lock)
            {
                var registration = new Registration(id, false);
                if (_texts.TryGetValue(registration, out IFormattedText text))
                {
                    return text;
                }
                registration = new Registration(id, true);
                if (_texts.TryGetValue(registration, out text))
                {
                    return text;
                }
                copyManager = _copyManager;
            }

            if (copyManager == null)
            {
                // Not refreshed yet: fetch the copy now. The bundle is normally loaded by then, so
                // this does not wait for the network. Run on the pool so a caller on a thread with
                // a synchronisation context cannot deadlock on its own continuation.
                copyManager = Task.Run(FetchCopyManagerAsync).GetAwaiter().GetResult();
                lock (_lock)
                {
                    _copyManager = copyManager;
                }
            }

            return copyManager.GetCopy(id);
        }

        public IFormattedText GetCopy(string id, params object[] copyParams)
        {
            return GetCopy(id).WithCopyParams(copyParams);
        }

        public async Task ApplyAsync(Action<List<IFormattedText>> apply)
        {
            await ReadCopyAsync().ConfigureAwait(false);
            if (apply != null)
            {
                lock (_lock)
                {
                    _applies.Add(apply);
                }
                apply(Texts());
            }
        }

        private List<IFormattedText> Texts()
        {
            lock (_lock)
            {
                // An id registered while the refresh ran is looked up now.
                return _registrations
                    .OrderBy(x => x.IsError)
                    .Select(x => _texts.TryGetValue(x, out IFormattedText text) ? text : Lookup(_copyManager, x))
                    .ToList();
            }
        }

        private void Register(Registration registration, object[] copyParams)
        {
            if (registration.Id == null)
            {
                throw new ArgumentNullException("id");
            }

            lock (_lock)
            {
                var index = _registrations.IndexOf(registration);
                registration.CopyParams = copyParams;
                if (index >= 0)
                {
                    _registrations[index] = registration;
                }
                else
                {
                    _registrations.Add(registration);
                }
                _texts.Remove(registration);
            }
        }

        /// <summary>
        /// The app copy of the current setup bundle; an empty copy (every lookup an IdFailure)
        /// when there is no bundle.
        /// </summary>
        private async Task<IAppCopyManager> FetchCopyManagerAsync()
        {
            var setupBundle = await _apiService.FetchSetupBundleAsync().ConfigureAwait(false) as IZenvimexSetupBundle;
            return setupBundle?.AppCopyManager ?? new AppCopyManager();
        }

        private static IFormattedText Lookup(IAppCopyManager copyManager, Registration registration)
        {
            var text = registration.IsError ? copyManager.GetErrorCopy(registration.Id) : copyManager.GetCopy(registration.Id);
            if (registration.CopyParams != null && registration.CopyParams.Length > 0 && !text.IdFailure)
            {
                text = text.WithCopyParams(registration.CopyParams);
            }
            return text;
        }

        /// <summary>
        /// A registered id; equal when id and kind match, whatever the parameters.
        /// </summary>
        private class Registration : IEquatable<Registration>
        {
            public Registration(string id, bool isError)
            {
                Id = id;
                IsError = isError;
            }

            public string Id { get; }

            public bool IsError { get; }

            public object[] CopyParams { get; set; }

            public bool Equals(Registration other)
            {
                return other != null && Id == other.Id && IsError == other.IsError;
            }

            public override bool Equals(object obj)
            {
                return Equals(obj as Registration);
            }

            public override int GetHashCode()
            {
                return (Id?.GetHashCode() ?? 0) * 31 + (IsError ? 1 : 0);
            }
        }
    }
}
