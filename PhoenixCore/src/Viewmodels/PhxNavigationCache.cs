/*
 * Keeps arbitrary objects in memory under freshly generated keys and hands the keys back as
 * already-completed tasks. Entries are evicted in insertion order once more than Capacity are
 * held. One lock guards both the dictionary and the order list, which must always hold the same
 * keys.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Phoenix.Core
{
    /// <summary>
    /// An in-memory navigation cache keeping the most recent <see cref="Capacity"/> entries.
    /// </summary>
    public partial class PhxNavigationCache : IPhxNavigationCache
    {
        public const int Capacity = 64;

        private readonly object _lock = new object();
        private readonly Dictionary<string, object> _entries = new Dictionary<string, object>();
        private readonly LinkedList<string> _order = new LinkedList<string>();

        public Task<string> SetAsync(object value)
        {
            // The "N" format gives 32 hex digits without hyphens, and each call makes a new key,
            // so the order list holds each key once.
            var key = Guid.NewGuid().ToString("N");
            lock (_lock)
            {
                _entries[key] = value;
                _order.AddLast(key);

                // Oldest entries go first once the cache is full.
                while (_order.Count > Capacity)
                {
                    _entries.Remove(_order.First.Value);
                    _order.RemoveFirst();
                }
            }

            return Task.FromResult(key);
        }

        public Task<T> GetAsync<T>(string key)
        {
            // Default comes back for a null or empty key, an unknown or evicted key, a value of
            // another type, and a stored null, since a null value never matches the type test.
            if (string.IsNullOrEmpty(key))
            {
                return Task.FromResult(default(T));
            }

            lock (_lock)
            {
                object value;
                if (_entries.TryGetValue(key, out value) && value is T typed)
                {
                    return Task.FromResult(typed);
                }
            }

            return Task.FromResult(default(T));
        }
    }
}
