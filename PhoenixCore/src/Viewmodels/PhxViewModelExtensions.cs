using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Linq;

namespace Phoenix.Core
{
    /// <summary>
    /// Small helpers the view models use on route parameters, menus and XML.
    /// </summary>
    public static class PhxViewModelExtensions
    {
        /// <summary>The value under <paramref name="key"/>, or <paramref name="defaultValue"/> when the dictionary or the key is missing.</summary>
        public static TValue SafeGet<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue = default(TValue))
        {
            TValue value;
            if (dictionary != null && key != null && dictionary.TryGetValue(key, out value))
            {
                return value;
            }

            return defaultValue;
        }

        /// <summary>True for "true", "1" and "yes" in any case (surrounding blanks ignored); false otherwise.</summary>
        public static bool ToBool(this string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return false;
            }

            var trimmed = text.Trim();
            return string.Equals(trimmed, bool.TrueString, StringComparison.OrdinalIgnoreCase)
                || trimmed == "1"
                || string.Equals(trimmed, "yes", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The items and, depth first after each, their descendants through
        /// <paramref name="childSelector"/>.
        /// </summary>
        public static IEnumerable<T> Traverse<T>(this IEnumerable<T> items, Func<T, IEnumerable<T>> childSelector)
        {
            if (items == null)
            {
                yield break;
            }

            var pending = new Stack<IEnumerator<T>>();
            pending.Push(items.GetEnumerator());
            try
            {
                while (pending.Count > 0)
                {
                    var current = pending.Peek();
                    if (!current.MoveNext())
                    {
                        pending.Pop().Dispose();
                        continue;
                    }

                    var item = current.Current;
                    yield return item;

                    var children = item == null ? null : childSelector(item);
                    if (children != null)
                    {
                        pending.Push(children.GetEnumerator());
                    }
                }
            }
            finally
            {
                while (pending.Count > 0)
                {
                    pending.Pop().Dispose();
                }
            }
        }

        /// <summary>Adds <paramref name="items"/> in order (one change notification each for an observable collection).</summary>
        public static void AddRange<T>(this Collection<T> collection, IEnumerable<T> items)
        {
            if (collection == null)
            {
                throw new ArgumentNullException(nameof(collection));
            }

            if (items == null)
            {
                return;
            }

            foreach (var item in items)
            {
                collection.Add(item);
            }
        }

        /// <summary>Sets the attribute when <paramref name="value"/> is not null; a null value leaves the element as it is.</summary>
        public static XElement SetAttributeValueNullSafe(this XElement element, XName name, object value)
        {
            if (element != null && value != null)
            {
                element.SetAttributeValue(name, value);
            }

            return element;
        }
    }
}
