using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Platform;

namespace Phoenix.Core
{
    /// <summary>
    /// Collects push categories from property converters, each registered under a short id.
    /// </summary>
    public partial class PhxPushNotificationCategoryBuilder : IPhxPushNotificationCategoryBuilder
    {
        private readonly object _gate = new object();
        private readonly List<KeyValuePair<string, Func<IEnumerable<string>>>> _converters = new List<KeyValuePair<string, Func<IEnumerable<string>>>>();

        /// <summary>
        /// An id registered again replaces its converter.
        /// </summary>
        public void RegisterConverter<T>(PhxPushPropertyConverterBase<T> converter, string id)
        {
            if (converter == null || string.IsNullOrEmpty(id))
            {
                return;
            }

            lock (_gate)
            {
                _converters.RemoveAll(entry => entry.Key == id);
                _converters.Add(new KeyValuePair<string, Func<IEnumerable<string>>>(id, converter.Convert));
            }
        }

        /// <summary>
        /// The categories of every converter, in registration order and without repeats. A
        /// converter that fails is left out.
        /// </summary>
        public IEnumerable<string> BuildCategories()
        {
            KeyValuePair<string, Func<IEnumerable<string>>>[] converters;
            lock (_gate)
            {
                converters = _converters.ToArray();
            }

            var categories = new List<string>();
            foreach (var converter in converters)
            {
                try
                {
                    categories.AddRange(converter.Value() ?? Enumerable.Empty<string>());
                }
                catch (Exception exception)
                {
                    Mvx.Warning("Push category converter {0} failed: {1}", converter.Key, exception.Message);
                }
            }
            return categories.Where(category => !string.IsNullOrWhiteSpace(category)).Distinct().ToList();
        }
    }
}
