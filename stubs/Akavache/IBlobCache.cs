// Stand-in for Akavache: the key/value blob cache interface.
using System;
using System.Reactive;

namespace Akavache
{
    /// <summary>
    /// A key/value store of byte arrays. Every operation is carried out when it is called; the
    /// returned observable only reports the outcome, so callers may await it, subscribe to it or
    /// ignore it.
    /// </summary>
    public interface IBlobCache : IDisposable
    {
        /// <summary>
        /// Stores the data under the key, replacing any earlier entry. A null expiration keeps the
        /// entry until it is invalidated.
        /// </summary>
        IObservable<Unit> Insert(string key, byte[] data, DateTimeOffset? absoluteExpiration = null);

        /// <summary>
        /// Gets the data stored under the key. A missing or expired key fails with a
        /// KeyNotFoundException.
        /// </summary>
        IObservable<byte[]> Get(string key);

        /// <summary>
        /// Removes the entry stored under the key, if any.
        /// </summary>
        IObservable<Unit> Invalidate(string key);

        /// <summary>
        /// Writes every entry to the backing store.
        /// </summary>
        IObservable<Unit> Flush();

        /// <summary>
        /// Removes the expired entries and compacts the backing store.
        /// </summary>
        IObservable<Unit> Vacuum();
    }
}
