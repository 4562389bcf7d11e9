// Stand-in for Xamarin.Android's Org.Json: JSON objects and arrays that parse text, keep their
// values (strings, numbers, booleans, nested objects and arrays) and print themselves as JSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace Org.Json
{
    public partial class JSONException : Java.Lang.Exception
    {
        public JSONException(string message) : base(message)
        {
        }
    }

    public partial class JSONObject : Java.Lang.Object
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        /// <summary>
        /// JSON's null value.
        /// </summary>
        public static readonly Java.Lang.Object Null = new NullValue();

        public JSONObject()
        {
        }

        public JSONObject(string json)
        {
            var value = JsonValues.Parse(json);
            if (!(value is JSONObject parsed))
            {
                throw new JSONException("Value " + json + " cannot be converted to JSONObject");
            }

            foreach (var pair in parsed._values)
            {
                _values[pair.Key] = pair.Value;
            }
        }

        public int Length() => _values.Count;

        public bool Has(string name) => _values.ContainsKey(name);

        public bool IsNull(string name) => !_values.TryGetValue(name, out var value) || value == Null;

        public IEnumerable<string> Keys() => _values.Keys.ToList();

        public JSONArray Names() => _values.Count == 0 ? null : new JSONArray(_values.Keys.ToList());

        /// <summary>
        /// A null value is stored as JSON null, unlike Android, which removes the name. Doubles are
        /// not checked either, while Android throws JSONException for NaN and infinities.
        /// </summary>
        public JSONObject Put(string name, object value)
        {
            _values[name ?? throw new JSONException("Names must be non-null")] = JsonValues.Wrap(value);
            return this;
        }

        public JSONObject Put(string name, bool value) => Put(name, (object)value);

        public JSONObject Put(string name, int value) => Put(name, (object)value);

        public JSONObject Put(string name, long value) => Put(name, (object)value);

        public JSONObject Put(string name, double value) => Put(name, (object)value);

        public JSONObject Put(string name, Java.Lang.Object value) => Put(name, (object)value);

        public Java.Lang.Object Remove(string name)
        {
            var value = Opt(name);
            _values.Remove(name);
            return value;
        }

        object Value(string name) => _values.TryGetValue(name, out var value) ? value : throw new JSONException("No value for " + name);

        public Java.Lang.Object Get(string name) => JsonValues.Box(Value(name));

        public Java.Lang.Object Opt(string name) => _values.TryGetValue(name, out var value) ? JsonValues.Box(value) : null;

        public string GetString(string name) => JsonValues.AsString(Value(name), name);

        public string OptString(string name) => OptString(name, string.Empty);

        public string OptString(string name, string fallback) => _values.TryGetValue(name, out var value) && value != Null ? JsonValues.AsString(value, name) : fallback;

        public int GetInt(string name) => (int)JsonValues.AsNumber(Value(name), name);

        public int OptInt(string name, int fallback = 0) => _values.TryGetValue(name, out var value) && JsonValues.TryNumber(value, out var number) ? (int)number : fallback;

        public long GetLong(string name) => (long)JsonValues.AsNumber(Value(name), name);

        public long OptLong(string name, long fallback = 0) => _values.TryGetValue(name, out var value) && JsonValues.TryNumber(value, out var number) ? (long)number : fallback;

        public double GetDouble(string name) => JsonValues.AsNumber(Value(name), name);

        public double OptDouble(string name, double fallback) => _values.TryGetValue(name, out var value) && JsonValues.TryNumber(value, out var number) ? number : fallback;

        public bool GetBoolean(string name) => JsonValues.AsBoolean(Value(name), name);

        /// <summary>
        /// Only a stored bool counts, unlike Android, which also turns the strings true and false
        /// into booleans here, as GetBoolean does.
        /// </summary>
        public bool OptBoolean(string name, bool fallback = false) => _values.TryGetValue(name, out var value) && value is bool flag ? flag : fallback;

        public JSONObject GetJSONObject(string name) => Value(name) as JSONObject ?? throw new JSONException("Value at " + name + " is not a JSONObject");

        public JSONObject OptJSONObject(string name) => _values.TryGetValue(name, out var value) ? value as JSONObject : null;

        public JSONArray GetJSONArray(string name) => Value(name) as JSONArray ?? throw new JSONException("Value at " + name + " is not a JSONArray");

        public JSONArray OptJSONArray(string name) => _values.TryGetValue(name, out var value) ? value as JSONArray : null;

        internal IEnumerable<KeyValuePair<string, object>> Entries => _values;

        public override string ToString() => JsonValues.Print(this);

        sealed class NullValue : Java.Lang.Object
        {
            public override string ToString() => "null";
        }
    }

    public partial class JSONArray : Java.Lang.Object
    {
        readonly List<object> _values = new List<object>();

        public JSONArray()
        {
        }

        public JSONArray(ICollection copyFrom)
        {
            foreach (var item in copyFrom ?? new object[0])
            {
                _values.Add(JsonValues.Wrap(item));
            }
        }

        public JSONArray(string json)
        {
            var value = JsonValues.Parse(json);
            if (!(value is JSONArray parsed))
            {
                throw new JSONException("Value " + json + " cannot be converted to JSONArray");
            }

            _values.AddRange(parsed._values);
        }

        public int Length() => _values.Count;

        public JSONArray Put(object value)
        {
            _values.Add(JsonValues.Wrap(value));
            return this;
        }

        public JSONArray Put(bool value) => Put((object)value);

        public JSONArray Put(int value) => Put((object)value);

        public JSONArray Put(long value) => Put((object)value);

        public JSONArray Put(double value) => Put((object)value);

        public JSONArray Put(Java.Lang.Object value) => Put((object)value);

        object Value(int index) => index >= 0 && index < _values.Count ? _values[index] : throw new JSONException("Index " + index + " out of range [0.." + _values.Count + ")");

        public bool IsNull(int index) => index < 0 || index >= _values.Count || _values[index] == JSONObject.Null;

        public Java.Lang.Object Get(int index) => JsonValues.Box(Value(index));

        public Java.Lang.Object Opt(int index) => index >= 0 && index < _values.Count ? JsonValues.Box(_values[index]) : null;

        public string GetString(int index) => JsonValues.AsString(Value(index), index.ToString(CultureInfo.InvariantCulture));

        public string OptString(int index, string fallback = "") => index >= 0 && index < _values.Count && _values[index] != JSONObject.Null ? JsonValues.AsString(_values[index], null) : fallback;

        public int GetInt(int index) => (int)JsonValues.AsNumber(Value(index), index.ToString(CultureInfo.InvariantCulture));

        public long GetLong(int index) => (long)JsonValues.AsNumber(Value(index), index.ToString(CultureInfo.InvariantCulture));

        public double GetDouble(int index) => JsonValues.AsNumber(Value(index), index.ToString(CultureInfo.InvariantCulture));

        public bool GetBoolean(int index) => JsonValues.AsBoolean(Value(index), index.ToString(CultureInfo.InvariantCulture));

        public JSONObject GetJSONObject(int index) => Value(index) as JSONObject ?? throw new JSONException("Value at " + index + " is not a JSONObject");

        public JSONObject OptJSONObject(int index) => Opt(index) as JSONObject;

        public JSONArray GetJSONArray(int index) => Value(index) as JSONArray ?? throw new JSONException("Value at " + index + " is not a JSONArray");

        internal IEnumerable<object> Items => _values;

        public override string ToString() => JsonValues.Print(this);
    }

    /// <summary>
    /// Conversions between JSON text and the values that the objects and arrays keep.
    /// </summary>
    internal static class JsonValues
    {
        public static object Parse(string json)
        {
            try
            {
                // System.Text.Json parses strictly, unlike Android's tokener, which also accepts
                // comments and single-quoted or unquoted strings.
                using (var document = JsonDocument.Parse(json))
                {
                    return FromElement(document.RootElement);
                }
            }
            catch (JsonException e)
            {
                throw new JSONException(e.Message);
            }
        }

        static object FromElement(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    var obj = new JSONObject();
                    foreach (var property in element.EnumerateObject())
                    {
                        obj.Put(property.Name, FromElement(property.Value));
                    }

                    return obj;
                case JsonValueKind.Array:
                    var array = new JSONArray();
                    foreach (var item in element.EnumerateArray())
                    {
                        array.Put(FromElement(item));
                    }

                    return array;
                case JsonValueKind.String: return element.GetString();
                case JsonValueKind.Number: return element.TryGetInt64(out var whole) ? (object)whole : element.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return JSONObject.Null;
            }
        }

        /// <summary>
        /// The kept form of a value: boxed Java values unwrapped, collections as arrays, null as JSON null.
        /// </summary>
        public static object Wrap(object value)
        {
            switch (value)
            {
                case null: return JSONObject.Null;
                case JSONObject _:
                case JSONArray _: return value;
                case Java.Lang.String text: return text.ToString();
                case Java.Lang.Object boxed when !ReferenceEquals(boxed.ManagedValue, boxed): return Wrap(boxed.ManagedValue);
                case string _:
                case bool _: return value;
                // Ints are kept as long, and parsed whole numbers come back as long too. So Get
                // and Opt box a long where Android keeps an Integer for values that fit in one.
                case int number: return (long)number;
                case long _:
                case double _: return value;
                case float number: return (double)number;
                case ICollection items: return new JSONArray(items);
                default: return value;
            }
        }

        public static Java.Lang.Object Box(object value)
        {
            switch (value)
            {
                case Java.Lang.Object javaObject: return javaObject;
                case string text: return text;
                case bool flag: return flag;
                case long number: return number;
                case double number: return number;
                default: return value?.ToString();
            }
        }

        public static string AsString(object value, string name)
        {
            return value is string text ? text : value == JSONObject.Null ? "null" : Print(value);
        }

        public static bool TryNumber(object value, out double number)
        {
            switch (value)
            {
                case long whole: number = whole; return true;
                case double real: number = real; return true;
                case string text: return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
                default: number = 0; return false;
            }
        }

        public static double AsNumber(object value, string name)
        {
            return TryNumber(value, out var number) ? number : throw new JSONException("Value at " + name + " is not a number");
        }

        public static bool AsBoolean(object value, string name)
        {
            return value is bool flag ? flag : value is string text && bool.TryParse(text, out flag) ? flag : throw new JSONException("Value at " + name + " is not a boolean");
        }

        public static string Print(object value)
        {
            var text = new StringBuilder();
            Write(text, value);
            return text.ToString();
        }

        static void Write(StringBuilder text, object value)
        {
            switch (value)
            {
                case JSONObject obj:
                    text.Append('{');
                    text.Append(string.Join(",", obj.Entries.Select(e => JsonSerializer.Serialize(e.Key) + ":" + Print(e.Value))));
                    text.Append('}');
                    break;
                case JSONArray array:
                    text.Append('[').Append(string.Join(",", array.Items.Select(Print))).Append(']');
                    break;
                case string str: text.Append(JsonSerializer.Serialize(str)); break;
                case bool flag: text.Append(flag ? "true" : "false"); break;
                case long whole: text.Append(whole.ToString(CultureInfo.InvariantCulture)); break;
                case double real: text.Append(real.ToString("R", CultureInfo.InvariantCulture)); break;
                default: text.Append(value == JSONObject.Null ? "null" : JsonSerializer.Serialize(value?.ToString())); break;
            }
        }
    }
}
