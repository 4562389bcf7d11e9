using System.Collections.Concurrent;

namespace Phoenix.Core.Carousels
{
    /// <summary>
    /// Thread-safe keyed store of fetched data, shared by data sources so a row can be shown at
    /// once from what an earlier fetch got.
    /// </summary>
    public partial class PhxObjectDataSourceCache<T1, T2>
    {
        protected readonly ConcurrentDictionary<T1, T2> _cache;

        public PhxObjectDataSourceCache()
        {
            _cache = new ConcurrentDictionary<T1, T2>();
        }

        /// <summary>
        /// Stores <paramref name="value"/> under <paramref name="key"/>, replacing what was there,
        /// and returns the key. A null key stores nothing.
        /// </summary>
        public virtual T1 Cache(T2 value, T1 key)
        {
            if (key != null)
            {
                _cache[key] = value;
            }
            return key;
        }

        public virtual bool Contains(T1 key)
        {
            return key != null && _cache.ContainsKey(key);
        }

        /// <summary>
        /// The value stored under <paramref name="key"/>, or the default when there is none.
        /// </summary>
        public virtual T2 Fetch(T1 key)
        {
            T2 value;
            if (key != null && _cache.TryGetValue(key, out value))
            {
                return value;
            }
            return default(T2);
        }

        public virtual void Clear(T1 key)
        {
            T2 removed;
            if (key != null)
            {
                _cache.TryRemove(key, out removed);
            }
        }
    }
}
