// Stand-in for Xamarin.Android's Android.OS.Bundle: a map of typed values by key.
using System.Collections.Generic;
using System.Linq;

namespace Android.OS
{
    public partial interface IParcelable : Android.Runtime.IJavaObject
    {
    }

    public sealed partial class Bundle : Java.Lang.Object, IParcelable
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public Bundle()
        {
        }

        public Bundle(Bundle other)
        {
            PutAll(other);
        }

        public bool IsEmpty
        {
            get { return _values.Count == 0; }
        }

        public int Size()
        {
            return _values.Count;
        }

        public ICollection<string> KeySet()
        {
            // A copy is returned, so removing keys from it leaves the bundle unchanged, whereas
            // Android's keySet is a live view of the bundle's map.
            return _values.Keys.ToList();
        }

        public bool ContainsKey(string key)
        {
            return _values.ContainsKey(key);
        }

        public void Remove(string key)
        {
            _values.Remove(key);
        }

        public void Clear()
        {
            _values.Clear();
        }

        public void PutAll(Bundle other)
        {
            if (other == null)
            {
                return;
            }

            foreach (var pair in other._values)
            {
                _values[pair.Key] = pair.Value;
            }
        }

        /// <summary>
        /// The value under the key as a Java object (boxed for numbers and strings).
        /// </summary>
        public Java.Lang.Object Get(string key)
        {
            if (!_values.TryGetValue(key, out var value))
            {
                return null;
            }

            switch (value)
            {
                case Java.Lang.Object javaObject: return javaObject;
                case string text: return text;
                case int number: return number;
                case long number: return number;
                case bool flag: return flag;
                case double number: return number;
                case float number: return number;
                // Arrays, string lists and any other value that is neither a Java object nor one
                // of the listed types give null here, although Android's get returns whatever is
                // stored under the key.
                default: return null;
            }
        }

        public void PutString(string key, string value) => _values[key] = value;

        public string GetString(string key) => GetString(key, null);

        public string GetString(string key, string defaultValue) => _values.TryGetValue(key, out var value) && value is string text ? text : defaultValue;

        public void PutInt(string key, int value) => _values[key] = value;

        public int GetInt(string key) => GetInt(key, 0);

        public int GetInt(string key, int defaultValue) => _values.TryGetValue(key, out var value) && value is int number ? number : defaultValue;

        public void PutLong(string key, long value) => _values[key] = value;

        public long GetLong(string key) => GetLong(key, 0);

        public long GetLong(string key, long defaultValue) => _values.TryGetValue(key, out var value) && value is long number ? number : defaultValue;

        public void PutBoolean(string key, bool value) => _values[key] = value;

        public bool GetBoolean(string key) => GetBoolean(key, false);

        public bool GetBoolean(string key, bool defaultValue) => _values.TryGetValue(key, out var value) && value is bool flag ? flag : defaultValue;

        public void PutFloat(string key, float value) => _values[key] = value;

        public float GetFloat(string key) => GetFloat(key, 0);

        public float GetFloat(string key, float defaultValue) => _values.TryGetValue(key, out var value) && value is float number ? number : defaultValue;

        public void PutDouble(string key, double value) => _values[key] = value;

        public double GetDouble(string key) => GetDouble(key, 0);

        public double GetDouble(string key, double defaultValue) => _values.TryGetValue(key, out var value) && value is double number ? number : defaultValue;

        public void PutBundle(string key, Bundle value) => _values[key] = value;

        public Bundle GetBundle(string key) => _values.TryGetValue(key, out var value) ? value as Bundle : null;

        public void PutParcelable(string key, IParcelable value) => _values[key] = value;

        public Java.Lang.Object GetParcelable(string key) => _values.TryGetValue(key, out var value) ? value as Java.Lang.Object : null;

        public void PutStringArray(string key, string[] value) => _values[key] = value;

        public string[] GetStringArray(string key) => _values.TryGetValue(key, out var value) ? value as string[] : null;

        public void PutIntArray(string key, int[] value) => _values[key] = value;

        public int[] GetIntArray(string key) => _values.TryGetValue(key, out var value) ? value as int[] : null;

        public void PutStringArrayList(string key, IList<string> value) => _values[key] = value;

        public IList<string> GetStringArrayList(string key) => _values.TryGetValue(key, out var value) ? value as IList<string> : null;

        public override string ToString()
        {
            return "Bundle[{" + string.Join(", ", _values.Select(p => p.Key + "=" + p.Value)) + "}]";
        }
    }
}
