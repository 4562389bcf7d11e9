// Stand-in for Akavache: the object methods of a blob cache, stored as JSON.
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Akavache
{
    /// <summary>
    /// Stores objects in a blob cache as UTF-8 JSON under their key.
    /// </summary>
    public static class JsonSerializationMixin
    {
        /// <summary>
        /// Stores the value under the key, replacing any earlier entry.
        /// </summary>
        public static IObservable<Unit> InsertObject<T>(this IBlobCache blobCache, string key, T value, DateTimeOffset? absoluteExpiration = null)
        {
            byte[] data;
            try
            {
                data = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value));
            }
            catch (JsonException ex)
            {
                return Observable.Throw<Unit>(ex);
            }
            return blobCache.Insert(key, data, absoluteExpiration);
        }

        /// <summary>
        /// Gets the object stored under the key. A missing or expired key fails with a
        /// KeyNotFoundException.
        /// </summary>
        public static IObservable<T> GetObject<T>(this IBlobCache blobCache, string key)
        {
            return blobCache.Get(key).Select(data => JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(data)));
        }

        /// <summary>
        /// Removes the object stored under the key, if any.
        /// </summary>
        public static IObservable<Unit> InvalidateObject<T>(this IBlobCache blobCache, string key)
        {
            return blobCache.Invalidate(key);
        }

        /// <summary>
        /// Gets the object stored under the key or, when there is none, fetches it once, stores
        /// it and returns it. The work starts at once; every subscriber sees the same result.
        /// </summary>
        public static IObservable<T> GetOrFetchObject<T>(this IBlobCache blobCache, string key, Func<Task<T>> fetchFunc, DateTimeOffset? absoluteExpiration = null)
        {
            return blobCache.GetOrFetchObject(key, () => Observable.FromAsync(fetchFunc), absoluteExpiration);
        }

        /// <summary>
        /// Gets the object stored under the key or, when there is none, fetches it once, stores
        /// it and returns it. The work starts at once; every subscriber sees the same result.
        /// </summary>
        public static IObservable<T> GetOrFetchObject<T>(this IBlobCache blobCache, string key, Func<IObservable<T>> fetchFunc, DateTimeOffset? absoluteExpiration = null)
        {
            IConnectableObservable<T> result = blobCache.GetObject<T>(key)
                .Catch<T, KeyNotFoundException>(_ => fetchFunc()
                    .SelectMany(value => blobCache.InsertObject(key, value, absoluteExpiration).Select(__ => value)))
                .PublishLast();
            result.Connect();
            return result;
        }
    }
}
