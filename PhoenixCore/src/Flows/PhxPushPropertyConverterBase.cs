using System;
using System.Collections.Generic;
using MvvmCross.Platform;

namespace Phoenix.Core
{
    /// <summary>
    /// Turns properties of one object (the target, of type T) into push categories written
    /// "key:value". Subclasses register a key and a getter per property in their constructor.
    /// </summary>
    public partial class PhxPushPropertyConverterBase<T>
    {
        protected readonly PropertyConverter _propertyConverter = new PropertyConverter();

        /// <summary>
        /// The object the properties are read from, resolved from the IoC container at each
        /// conversion.
        /// </summary>
        protected T _target;

        /// <summary>
        /// One "key:value" per registered property, in registration order. A property whose
        /// value is empty, or whose getter throws, is left out. Nothing comes out without a target.
        /// </summary>
        public virtual IEnumerable<string> Convert()
        {
            T resolved;
            if (Mvx.TryResolve<T>(out resolved))
            {
                _target = resolved;
            }

            var categories = new List<string>();
            if (_target == null)
            {
                return categories;
            }

            foreach (var property in _propertyConverter.Properties)
            {
                string value;
                try
                {
                    value = property.Value(_target);
                }
                catch (Exception exception)
                {
                    Mvx.Warning("Push category {0} could not be read: {1}", property.Key, exception.Message);
                    continue;
                }

                if (!string.IsNullOrWhiteSpace(value))
                {
                    categories.Add(property.Key + ":" + value.Trim());
                }
            }
            return categories;
        }

        /// <summary>
        /// The registered property getters, by key.
        /// </summary>
        protected class PropertyConverter
        {
            private readonly List<KeyValuePair<string, Func<T, string>>> _properties = new List<KeyValuePair<string, Func<T, string>>>();

            /// <summary>
            /// A key registered again replaces its getter.
            /// </summary>
            public void RegisterProperty(string key, Func<T, string> getter)
            {
                if (string.IsNullOrEmpty(key) || getter == null)
                {
                    return;
                }
                _properties.RemoveAll(property => property.Key == key);
                _properties.Add(new KeyValuePair<string, Func<T, string>>(key, getter));
            }

            public IEnumerable<KeyValuePair<string, Func<T, string>>> Properties
            {
                get { return _properties.ToArray(); }
            }
        }
    }
}
