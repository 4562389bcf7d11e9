// Stand-in for Xamarin.Android's Android.Content.ISharedPreferences: named preference files that
// keep their values for the run of the process.
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Content
{
    public partial interface ISharedPreferences : IJavaObject
    {
        IDictionary<string, object> All { get; }

        bool Contains(string key);

        string GetString(string key, string defValue);

        int GetInt(string key, int defValue);

        long GetLong(string key, long defValue);

        float GetFloat(string key, float defValue);

        bool GetBoolean(string key, bool defValue);

        ICollection<string> GetStringSet(string key, ICollection<string> defValues);

        ISharedPreferencesEditor Edit();
    }

    public partial interface ISharedPreferencesEditor : IJavaObject
    {
        ISharedPreferencesEditor PutString(string key, string value);

        ISharedPreferencesEditor PutInt(string key, int value);

        ISharedPreferencesEditor PutLong(string key, long value);

        ISharedPreferencesEditor PutFloat(string key, float value);

        ISharedPreferencesEditor PutBoolean(string key, bool value);

        ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values);

        ISharedPreferencesEditor Remove(string key);

        ISharedPreferencesEditor Clear();

        bool Commit();

        void Apply();
    }

    internal sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public IDictionary<string, object> All
        {
            get { lock (_values) return new Dictionary<string, object>(_values); }
        }

        public bool Contains(string key)
        {
            lock (_values) return _values.ContainsKey(key);
        }

        T Get<T>(string key, T defValue)
        {
            // A value stored under another type gives defValue here, whereas Android's getters
            // throw ClassCastException when the key holds a different type.
            lock (_values) return _values.TryGetValue(key, out var value) && value is T typed ? typed : defValue;
        }

        public string GetString(string key, string defValue) => Get(key, defValue);

        public int GetInt(string key, int defValue) => Get(key, defValue);

        public long GetLong(string key, long defValue) => Get(key, defValue);

        public float GetFloat(string key, float defValue) => Get(key, defValue);

        public bool GetBoolean(string key, bool defValue) => Get(key, defValue);

        public ICollection<string> GetStringSet(string key, ICollection<string> defValues) => Get(key, defValues);

        public ISharedPreferencesEditor Edit()
        {
            return new Editor(this);
        }

        /// <summary>
        /// Collects changes and writes them at Commit or Apply; Clear goes first, as on Android.
        /// </summary>
        sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferences _owner;
            readonly Dictionary<string, object> _changes = new Dictionary<string, object>();
            bool _clear;

            public Editor(SharedPreferences owner)
            {
                _owner = owner;
            }

            ISharedPreferencesEditor Put(string key, object value)
            {
                _changes[key] = value;
                return this;
            }

            public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);

            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);

            public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);

            public ISharedPreferencesEditor PutFloat(string key, float value) => Put(key, value);

            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);

            public ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values) => Put(key, values == null ? null : new List<string>(values));

            public ISharedPreferencesEditor Remove(string key) => Put(key, this);

            public ISharedPreferencesEditor Clear()
            {
                _clear = true;
                return this;
            }

            public bool Commit()
            {
                lock (_owner._values)
                {
                    if (_clear)
                    {
                        _owner._values.Clear();
                    }

                    foreach (var change in _changes)
                    {
                        if (change.Value == this || change.Value == null)
                        {
                            _owner._values.Remove(change.Key);
                        }
                        else
                        {
                            _owner._values[change.Key] = change.Value;
                        }
                    }
                }

                // Always true, because nothing is written to storage; Android returns false when
                // the write to disk fails.
                return true;
            }

            public void Apply()
            {
                // The changes are made at once on the calling thread. Android updates memory at
                // once and writes to disk in the background.
                Commit();
            }
        }
    }
}
