// Stand-in for Akavache.Sqlite3: the persistent blob cache, kept in memory and in a JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using Newtonsoft.Json;

namespace Akavache.Sqlite3
{
    /// <summary>
    /// A blob cache that keeps its entries in memory and writes them through to one JSON file.
    /// Entries already in the file are loaded when the cache is opened; a file that cannot be
    /// read is treated as an empty cache.
    /// </summary>
    public class SQLitePersistentBlobCache : IBlobCache
    {
        readonly object _gate = new object();
        readonly string _databaseFile;
        readonly Dictionary<string, CacheEntry> _entries;
        bool _disposed;

        /// <summary>
        /// Opens the cache stored in the given file, creating its folder when needed.
        /// </summary>
        public SQLitePersistentBlobCache(string databaseFile)
        {
            if (string.IsNullOrEmpty(databaseFile))
            {
                throw new ArgumentException("A cache file path is required.", nameof(databaseFile));
            }

            _databaseFile = Path.GetFullPath(databaseFile);
            _entries = Load(_databaseFile);
        }

        /// <summary>
        /// The file that holds the cache.
        /// </summary>
        public string DatabaseFile
        {
            get { return _databaseFile; }
        }

        public IObservable<Unit> Insert(string key, byte[] data, DateTimeOffset? absoluteExpiration = null)
        {
            if (key == null)
            {
                return Observable.Throw<Unit>(new ArgumentNullException(nameof(key)));
            }
            if (data == null)
            {
                return Observable.Throw<Unit>(new ArgumentNullException(nameof(data)));
            }

            return Run(() =>
            {
                _entries[key] = new CacheEntry
                {
                    Value = (byte[])data.Clone(),
                    ExpiresAt = absoluteExpiration
                };
                Save();
            });
        }

        public IObservable<byte[]> Get(string key)
        {
            if (key == null)
            {
                return Observable.Throw<byte[]>(new ArgumentNullException(nameof(key)));
            }

            lock (_gate)
            {
                if (_disposed)
                {
                    return Observable.Throw<byte[]>(new ObjectDisposedException(nameof(SQLitePersistentBlobCache)));
                }

                CacheEntry entry;
                if (!_entries.TryGetValue(key, out entry))
                {
                    return Observable.Throw<byte[]>(new KeyNotFoundException(string.Format("The given key '{0}' was not present in the cache.", key)));
                }
                if (entry.IsExpired(DateTimeOffset.UtcNow))
                {
                    _entries.Remove(key);
                    TrySave();
                    return Observable.Throw<byte[]>(new KeyNotFoundException(string.Format("The given key '{0}' has expired.", key)));
                }

                return Observable.Return((byte[])entry.Value.Clone());
            }
        }

        public IObservable<Unit> Invalidate(string key)
        {
            if (key == null)
            {
                return Observable.Throw<Unit>(new ArgumentNullException(nameof(key)));
            }

            return Run(() =>
            {
                if (_entries.Remove(key))
                {
                    Save();
                }
            });
        }

        public IObservable<Unit> Flush()
        {
            return Run(Save);
        }

        public IObservable<Unit> Vacuum()
        {
            return Run(() =>
            {
                DateTimeOffset now = DateTimeOffset.UtcNow;
                foreach (string key in _entries.Where(pair => pair.Value.IsExpired(now)).Select(pair => pair.Key).ToList())
                {
                    _entries.Remove(key);
                }
                Save();
            });
        }

        /// <summary>
        /// Writes the cache to its file and closes it. Later operations fail with an
        /// ObjectDisposedException.
        /// </summary>
        public void Dispose()
        {
            lock (_gate)
            {
                if (_disposed)
                {
                    return;
                }
                TrySave();
                _disposed = true;
            }
        }

        IObservable<Unit> Run(Action work)
        {
            lock (_gate)
            {
                if (_disposed)
                {
                    return Observable.Throw<Unit>(new ObjectDisposedException(nameof(SQLitePersistentBlobCache)));
                }

                try
                {
                    work();
                }
                catch (Exception ex)
                {
                    return Observable.Throw<Unit>(ex);
                }
                return Observable.Return(Unit.Default);
            }
        }

        void TrySave()
        {
            try
            {
                Save();
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        /// <summary>
        /// Writes every entry to a temporary file, then moves it over the cache file, so a failed
        /// write never leaves a half-written cache behind. Called with the lock held.
        /// </summary>
        void Save()
        {
            string folder = Path.GetDirectoryName(_databaseFile);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }

            string temporaryFile = _databaseFile + ".tmp";
            File.WriteAllText(temporaryFile, JsonConvert.SerializeObject(_entries));
            File.Move(temporaryFile, _databaseFile, true);
        }

        static Dictionary<string, CacheEntry> Load(string databaseFile)
        {
            var entries = new Dictionary<string, CacheEntry>();
            if (!File.Exists(databaseFile))
            {
                return entries;
            }

            try
            {
                var stored = JsonConvert.DeserializeObject<Dictionary<string, CacheEntry>>(File.ReadAllText(databaseFile));
                if (stored == null)
                {
                    return entries;
                }

                DateTimeOffset now = DateTimeOffset.UtcNow;
                foreach (var pair in stored)
                {
                    if (pair.Value != null && pair.Value.Value != null && !pair.Value.IsExpired(now))
                    {
                        entries[pair.Key] = pair.Value;
                    }
                }
            }
            catch (JsonException)
            {
            }
            catch (IOException)
            {
            }
            return entries;
        }

        /// <summary>
        /// One stored entry, as written to the cache file.
        /// </summary>
        class CacheEntry
        {
            public byte[] Value { get; set; }

            public DateTimeOffset? ExpiresAt { get; set; }

            public bool IsExpired(DateTimeOffset now)
            {
                return ExpiresAt.HasValue && ExpiresAt.Value <= now;
            }
        }
    }
}
