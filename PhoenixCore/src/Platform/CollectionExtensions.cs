using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Phoenix.Core
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// True when the sequence is null or holds nothing.
        /// </summary>
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> items)
        {
            return items == null || !items.Any();
        }

        /// <summary>
        /// The items in their order, keeping only the first of those that share a key.
        /// </summary>
        public static IEnumerable<T> UniqueBy<T, TKey>(this IEnumerable<T> items, Func<T, TKey> keySelector)
        {
            var seen = new HashSet<TKey>();
            foreach (var item in items)
            {
                if (seen.Add(keySelector(item)))
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Replaces the collection's contents with the items, keeping the collection itself, so
        /// whatever is bound to it sees the change.
        /// </summary>
        public static void UpdateProperties<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            var list = items?.ToList() ?? new List<T>();
            collection.Clear();
            foreach (var item in list)
            {
                collection.Add(item);
            }
        }

        /// <summary>
        /// Adds the item of each pair whose condition is true, in their order.
        /// </summary>
        public static void AddRange<T>(this List<T> list, IEnumerable<Tuple<bool, T>> conditionalItems)
        {
            foreach (var item in conditionalItems)
            {
                if (item.Item1)
                {
                    list.Add(item.Item2);
                }
            }
        }
    }
}
