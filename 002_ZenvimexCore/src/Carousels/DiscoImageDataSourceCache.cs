/*
 * Caches assets by string key, capped at 100 entries and evicting the oldest first. One lock
 * guards both the dictionary and the queue that records insertion order.
 */
using System;
using System.Collections.Generic;
using Phoenix.Core.Carousels;
namespace Zenvimex.Core.Carousels
{
    public class DiscoImageDataSourceCache : IDiscoImageDataSourceCache
    {
        private const int CACHE_SIZE = 100;

        private readonly Dictionary<string, AssetBase>
                _assetCache;

        private readonly Queue<string> _ids;

        private readonly object _lock;

        public DiscoImageDataSourceCache()
        {
            _assetCache = new Dictionary<string, AssetBase>();
            _ids = new Queue<string>();
            _lock = new object();
        }

        public string Cache(AssetBase rawItemType, string key)
        {
            lock (_lock)
            {
                // An existing key keeps its first asset, so later calls with that key change
                // nothing. When the 101st distinct key is added, the oldest key is dropped from
                // both the queue and the dictionary.
                if (!_assetCache.ContainsKey(key))
                {
                    _assetCache.Add(key, rawItemType);
                    _ids.Enqueue(key);

                    if (_ids.Count > CACHE_SIZE)
                    {
                        _assetCache.Remove(_ids.Dequeue());
                    }
                }
            }

            return key;
        }

        /// <summary>
        /// Does nothing, so entries leave only through eviction.
        /// </summary>
        public void Clear(string key)
        {
        }

        public bool Contains(string key)
        {
            var ret = false;

            lock (_lock)
            {
                // The queue and the dictionary hold the same keys, so checking the queue gives the
                // same answer as checking the dictionary.
                ret = _ids.Contains(key);
            }

            return ret;
        }

        public AssetBase Fetch(string key)
        {
            AssetBase asset = null;

            lock (_lock)
            {
                _assetCache.TryGetValue(key, out asset);
            }

            return asset;
        }
    }
}
